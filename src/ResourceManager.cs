/*
 * Loads assets from Unity Resources folders by table-driven names and builds ready-to-use objects
 * from them. Texture loaders look a row up through TableManager and build a Resources path from
 * one of its file-name columns. Each of them returns a new 10x10 texture when the row or the asset
 * is missing, so callers get a non-null texture. Fish and tackle loaders instantiate prefabs,
 * attach a controller component and move the object and its active children onto a rendering
 * layer. Effects go through PoolManager: the first spawn of an effect name creates its pool, and
 * despawning must use the same name.
 */
using UnityEngine;

/// <summary>
/// Resource manager.
/// </summary>
public class ResourceManager : SingletonMonoBehaviour<ResourceManager> {
	/// <summary>
	/// Load the specified pathName.
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="pathName">Path name.</param>
	public Object Load (string pathName) {	
		// Resources.Load returns null when no asset exists at the path, so callers must check the
		// result before instantiating it.
		Object instanceObject = Resources.Load (pathName);
		return instanceObject;
	}

	/// <summary>
	/// Uns the load.
	/// </summary>
	/// <param name="go">Go.</param>
	public void UnLoad (GameObject go) {
		// DestroyImmediate removes the object at once instead of at the end of the frame, so later
		// code in the same frame already sees it gone.
		MonoBehaviour.DestroyImmediate (go);
	}

    /// <summary>
    /// 아이템 아이콘
    /// </summary>
    public Texture2D LoadItemIcon(string type, long idx)
    {
        // type is compared against the enum member names as strings, for example "rod". A type
        // that matches no branch falls through to the placeholder below.
        Texture2D texture = null;

        // 낚시대
        if (type == Global.ItemType.rod.ToString())
        {
            // Rods and reels take two lookups: idx is an enchant row id, and that row's RodIdx or
            // ReelIdx points at the base row that holds the texture name.
            TBRodEnchant tableData = TableManager.Instance.GetRodEnchant(idx);
            // A missing enchant row or base row leaves texture null, so the placeholder is
            // returned.
            if (null != tableData)
            {
                TBRod tableRodData = TableManager.Instance.GetRod(tableData.RodIdx);
                if (null != tableRodData)
                {
                    texture = Resources.Load("Icon/Item/rod/" + tableRodData.UnityTextureRod) as Texture2D;
                }
            }
        }
        // 릴
        else if (type == Global.ItemType.reel.ToString())
        {
            
            TBReelEnchant tableData = TableManager.Instance.GetReelEnchant(idx);
            if (null != tableData)
            {
                TBReel tableReelData = TableManager.Instance.GetReel(tableData.ReelIdx);
                if (null != tableReelData)
                {
                    // Reels use their reel body texture as the icon.
                    texture = Resources.Load("Icon/Item/reel/" + tableReelData.UnityTextureReelBody) as Texture2D;
                }
            }
        }
        // 낚시줄
        else if (type == Global.ItemType.fish_line.ToString())
        {

            // Fishing lines, baits, ground baits and tickets are keyed directly by idx, and each
            // has its own folder under Icon/Item.
            TBFishLine tableData = TableManager.Instance.GetFishLine(idx);
            if (null != tableData)
            {
                texture = Resources.Load("Icon/Item/fishline/" + tableData.UnityFile) as Texture2D;
            }
        }
        // 미끼
        else if (type == Global.ItemType.fish_bait.ToString())
        {

            TBFishBait tableData = TableManager.Instance.GetFishBait(idx);
            if (null != tableData)
            {
                texture = Resources.Load("Icon/Item/fishbait/" + tableData.UnityFile) as Texture2D;
            }
        }
        //  떡밥
        else if (type == Global.ItemType.ground_bait.ToString())
        {

            TBGroundBait tableData = TableManager.Instance.GetGroundBait(idx);
            if (null != tableData)
            {
                texture = Resources.Load("Icon/Item/groundbait/" + tableData.UnityFile) as Texture2D;
            }
        }
        // 부스트
        else if (type == Global.ItemType.boost.ToString())
        {

        }
        // 입장권
        else if (type == Global.ItemType.ticket.ToString())
        {
            TBTicket tableData = TableManager.Instance.GetTicket(idx);
            if (null != tableData)
            {
                texture = Resources.Load("Icon/Item/ticket/" + tableData.UnityFile) as Texture2D;
            }
        }
        // 화폐
        else if (type == Global.ItemType.currency.ToString())
        {
            TBCurrency tableData = TableManager.Instance.GetCurrency(idx);
            if (null != tableData)
            {
                // Currency icons sit directly under Icon/ rather than in an Icon/Item subfolder.
                texture = Resources.Load("Icon/" + tableData.UnityFile) as Texture2D;
            }
        }

        // This point is reached by a missing row, a missing asset, or an asset that is not a
        // Texture2D (the as cast yields null). In each case a fresh 10x10 texture is created.
        if (null == texture)
        {
            texture = new Texture2D(10, 10);
        }
        return texture;
    }



    /// <summary>
    /// WorldMap-> background
    /// </summary>
    /// <param name="mapIdx"></param>
    public Texture2D LoadWorldMap(long mapIdx)
    {
        Texture2D retTexture = null;
        // mapIdx selects the map row, and its UnityWorldFile names the texture under WorldMap/.
        TBMap tableMapData = TableManager.Instance.GetMap(mapIdx);
        if (null != tableMapData)
        {
            retTexture = Resources.Load("WorldMap/" + tableMapData.UnityWorldFile) as Texture2D;
        }

        if (null == retTexture)
        {
            retTexture = new Texture2D(10, 10);
        }
        return retTexture;
    }


    /// <summary>
    /// Unlike LoadWorldMap, this takes the texture name directly instead of going through the map
    /// table, with the same placeholder fallback.
    /// </summary>
    public Texture2D LoadWorldMapBg(string texturename)
    {
        Texture2D retTexture = Resources.Load<Texture2D>("WorldMap/" + texturename);

        if (null == retTexture)
        {
            retTexture = new Texture2D(10, 10);
        }

        return retTexture;

    }


    // ----------------------------------------------------------------
    // Watertank Load
    // ----------------------------------------------------------------
    /// <summary>
    /// Watertank-> background
    /// </summary>
    public Texture2D LoadWaterTank(long aquaiumIdx,bool isCheckMain = false)
    {
        Texture2D retTexture = null;
        TBAquarium tableTankData = TableManager.Instance.GetAquarium(aquaiumIdx);
        if (null != tableTankData)
        {
            // isCheckMain loads the full texture. Otherwise the "_s" variant is loaded, so a
            // NameCode of tank01 gives Watertank/tank01_s.
            if (isCheckMain)
            {
                retTexture = Resources.Load("Watertank/" + tableTankData.NameCode) as Texture2D;
            }
            else
            {
                retTexture = Resources.Load("Watertank/" + tableTankData.NameCode + "_s") as Texture2D;

            }

        }

        if (null == retTexture)
        {
            retTexture = new Texture2D(10, 10);
        }




        return retTexture;
    }



    // ----------------------------------------------------------------
    //  Fish Texture Load
    // ----------------------------------------------------------------


    /// <summary>
    /// 물고기 Image
    /// </summary>
    public Texture2D LoadFishUIIcon(long fishIdx)
    {
        Texture2D retTexture = null;
        TBFish tableFishData = TableManager.Instance.GetFish(fishIdx);
        if (null != tableFishData)
        {
            // The icon name comes from the fish row's IconFile column, not from the prefab name in
            // UnityFile.
            retTexture = Resources.Load("Icon/Fish/" + tableFishData.IconFile) as Texture2D;
        }

        if (null == retTexture && null == retTexture)
        {
            retTexture = new Texture2D(10,10);
        }
        return retTexture;
    }
    /// <summary>
    /// 이펙트 스폰 
    /// </summary>
    /// <param name="effectName"></param>
    public GameObject SpawnPoolEffect(string effectName,Vector3 positon,Quaternion rotation,bool loop = false)
    {
        // The first spawn of an effect name creates its pool from the Effect/ prefab with one
        // instance. Later calls reuse that pool.
        if (false == PoolManager.Instance.IsGameObjectPool(effectName))
        {
            GameObject gameObjectEffect = Resources.Load("Effect/" + effectName) as GameObject;
            PoolManager.Instance.SetGameObjectPool(effectName, gameObjectEffect, 1);
        }

        GameObject spawObject = PoolManager.Instance.SpawnGameObject(effectName, positon, rotation);
        // A pooled instance may already carry the despawn component from an earlier spawn, so the
        // component is added only when it is absent.
        PoolEffectDespawn despawnObject = spawObject.GetComponent<PoolEffectDespawn>();
        if (null == despawnObject)
        {
            despawnObject = spawObject.AddComponent<PoolEffectDespawn>();
        }

        if (null != despawnObject)
        {
            // Called on every spawn, reused instances included, with the effect name that keys the
            // pool and the loop flag.
            despawnObject.Play(effectName, loop);
        }

        return spawObject;
    }

    /// <summary>
    /// 이펙트 Destory
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="go"></param>
    public void DespawnPoolEffect(string effectName, GameObject go)
    {
        // effectName must be the name passed to SpawnPoolEffect, because it selects the pool the
        // object goes back to.
        PoolManager.Instance.DespwanGameObject(effectName, go);
    }

    public GameObject LoadUIFish(long fishGradeIdx = 1)
    {
        // LoadFish returns null when the grade row, fish row or prefab is missing, and this method
        // then returns null as well.
        GameObject gameObject = LoadFish(fishGradeIdx);
        if (null != gameObject)
        {
            UIFishController controllerScript = gameObject.AddComponent<UIFishController>();
            if (null != controllerScript)
            {
                // Sets the root and each active descendant to the UI layer.
                // GetComponentsInChildren without includeInactive skips inactive children, so they
                // keep their layer.
                gameObject.layer = LayerMask.NameToLayer("UI");
                Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();

                for (int i = 0; i <= transforms.Length - 1; i++)
                {
                    transforms[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
                return gameObject;
            }
        }

         return null;
    }



    /// <summary>
    /// Same steps as LoadUIFish, except that FishRunController is attached. The object still ends
    /// up on the UI layer.
    /// </summary>
    public GameObject LoadFishRun(long fishGradeIdx = 1)
    {
        GameObject gameObject = LoadFish(fishGradeIdx);
        if (null != gameObject)
        {            
            FishRunController controllerScript = gameObject.AddComponent<FishRunController>();
            if (null != controllerScript)
            {
                gameObject.layer = LayerMask.NameToLayer("UI");
                Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();

                for (int i = 0; i <= transforms.Length - 1; i++)
                {
                    transforms[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
                return gameObject;
            }
        }

        return null;
    }


    /// <summary>
    /// rodItemIdx and reelItemIdx are enchant row ids. Each resolves to a base rod or reel row
    /// whose columns name the prefab and the textures.
    /// </summary>
    public GameObject LoadUITackle(long rodItemIdx, long reelItemIdx, bool isLayerChange)
    {
        //낚시대idx에 따라서 가져오기
        TBRodEnchant tableRodEnchantData = TableManager.Instance.GetRodEnchant(rodItemIdx);
        //릴 idx에 따라서 가져오기
        TBReelEnchant tableReelEnchantData = TableManager.Instance.GetReelEnchant(reelItemIdx);

        TBRod tableRodData = TableManager.Instance.GetRod(tableRodEnchantData.RodIdx);
        TBReel tableReelData = TableManager.Instance.GetReel(tableReelEnchantData.ReelIdx);

        if (null != tableRodData)
        {
            string pathName = "Rod/" + tableRodData.UnityFileRod;
            // A reel type of "bait" selects the rod prefab with the "_r" suffix, so Rod/X becomes
            // Rod/X_r.
            if ("bait" == tableReelData.ReelType)
            {
                pathName = pathName + "_r";
            }

            if (AppSettings.Instance.IsDebug)
            {
                Debug.Log("LoadUITackle pathName = " + pathName);
            }
            // Spawns at position (1,1,1) with no rotation. The controller then receives the rod
            // and reel model and texture names it needs to assemble the tackle.
            GameObject gameObject = GameObject.Instantiate(ResourceManager.Instance.Load(pathName), Vector3.one, Quaternion.identity) as GameObject;
            UITackleController controllerScript = gameObject.AddComponent<UITackleController>();
            if (null != controllerScript)
            {
                controllerScript.Create(tableRodData.UnityTextureRod, tableRodData.UnityFileGrip, tableRodData.UnityTextureGrip, tableReelData.ReelType, tableReelData.UnityFileReel, tableReelData.UnityTextureReelBody,tableReelData.UnityTextureReelHandle);
                string layerName = "FishTackle";
                // isLayerChange puts the whole tackle on MyBagShopFishTackle instead of
                // FishTackle.
                if (isLayerChange)
                {
                    layerName = "MyBagShopFishTackle";
                }

                gameObject.layer = LayerMask.NameToLayer(layerName);
                Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i <= transforms.Length - 1; i++)
                {
                    transforms[i].gameObject.layer = LayerMask.NameToLayer(layerName);
                }

                return gameObject;
            }
        }
        // Reached when the base rod row lookup returns null.
        return null;
    }

    GameObject LoadFish(long fishGradeIdx = 1)
    {
        TBFishGrade tableGradeData = TableManager.Instance.GetFishGrade(fishGradeIdx);
        if(null != tableGradeData)
        {
            TBFish tableFishData = TableManager.Instance.GetFish(tableGradeData.FishIdx);
            if(null != tableFishData)
            {
                // The prefab path is Fish/ plus the fish row's UnityFile, and the instance is
                // placed at the world origin.
                string pathName = "Fish/" + tableFishData.UnityFile;
                Object instanceObject = Resources.Load(pathName);
                if (instanceObject != null)
                {
                    GameObject gameObject = Object.Instantiate(instanceObject, Vector3.zero, Quaternion.identity) as GameObject;
                    // UnityScale is a percentage applied to all three axes, so 150 gives a local
                    // scale of 1.5.
                    float scaleValue = tableFishData.UnityScale / 100.0f;
                    gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
                    return gameObject;
                }
            }
          


        }
        return null;

    }


    /// <summary>
    /// Same as LoadUIFish, but it attaches UIWaterTankFishController and uses the Fish layer
    /// instead of UI.
    /// </summary>
    public GameObject LoadWaterTankUIFish(long fishGradeIdx = 1)
    {
        GameObject gameObject = LoadFish(fishGradeIdx);
        if (null != gameObject)
        {
            UIWaterTankFishController controllerScript = gameObject.AddComponent<UIWaterTankFishController>();
            if (null != controllerScript)
            {
                gameObject.layer = LayerMask.NameToLayer("Fish");
                Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();

                for (int i = 0; i <= transforms.Length - 1; i++)
                {
                    transforms[i].gameObject.layer = LayerMask.NameToLayer("Fish");
                }
                return gameObject;
            }
        }
        return null;
    }

}
