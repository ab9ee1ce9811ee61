/*
 * Builds the play environment, namely land and world prefabs, ocean colours and a skybox texture,
 * and switches the sky by time of day through a state machine. Awake enters Load. Create or
 * CreateWorld instantiates the prefabs once, then calls CheckTimeAndChange, which Update also
 * calls every frame to choose Dawn, Day, Sunset or Night from the device clock. Each state's Enter
 * method loads a sky prefab and either keeps it as the first sky or cross-fades to it with
 * coChangeSky. When the fade ends, coChangeSky destroys the old m_curSky and stores the new sky
 * there.
 */
using UnityEngine;
using Zenderex;
using Zenderex.StateMachine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnvironmentController : StateBehaviour
{
    // 状態
    public enum States
    {
        Load = 0,
        Dawn = 1,
        Day = 2,
        Sunset = 3,
        Night = 4,
        Max = 5,
    }

    // 各PrefabをCloneしたオブジェクト
    private GameObject m_land;
    private GameObject m_world;

    /// 空
    public Ocean m_ocean;
    public CustomSkyBox m_customSkyBox;
    private GameObject m_curSky;

    /// <summary>
    /// Set to 30 seconds past Time.time after each state change; CheckElapseTimeAndChange reads it
    /// to step the cycle.
    /// </summary>
    private float m_nextChangeTime;
    private GameRootViewController GameRootViewController { get; set; }
    private PvpGameRootViewController PvpGameRootViewController { get; set; }


    // デフォルト実装 //

    private void Awake()
    {
        this.Initialize<States>();
        ChangeState(States.Load);
    }

    public void Create(string landName, string worldName, string skyBoxImg, string oceanWaterColor, string oceanSurfaceColor)
    {
        // Instantiation runs only while both objects are null, so later calls, or calls after
        // CreateWorld already made a world, do nothing.
        if (m_land == null && m_world == null)
        {
            var landPrefab = SingletonMonoBehaviour<ResourceManager>.Instance.Load("Land/" + landName);
            var land = Instantiate(landPrefab) as GameObject;

            var worldPrefab = SingletonMonoBehaviour<ResourceManager>.Instance.Load("World/" + worldName);
            var world = Instantiate(worldPrefab) as GameObject;

            m_land = land;
            m_world = world;

            // Picks the sky state before the ocean and skybox are configured.
            CheckTimeAndChange();

            setOcean(oceanWaterColor, oceanSurfaceColor);
            setCustomSkyBox(skyBoxImg);

        }
    }
    private void setOcean(string oceanWaterColor, string oceanSurfaceColor)
    {
        // The ocean is optional; without it, colours and reflection are left untouched.
        if (null == m_ocean)
        {
            return;
        }

        m_ocean.followMainCamera = false;
        m_ocean.waterColor = Util.strToColor(oceanWaterColor);
        m_ocean.surfaceColor = Util.strToColor(oceanSurfaceColor);

        // Reflection follows the current ConfigManager setting each time the ocean is set up.
        setEnableWaterReflection(SingletonMonoBehaviour<ConfigManager>.Instance.EnableWaterReflection);

    }
    private void setCustomSkyBox(string skyBoxImg)
    {
        m_customSkyBox.setTexture(skyBoxImg);
    }
    public void setEnableWaterReflection(bool enable)
    {
        if (null != m_ocean)
        {
            m_ocean.EnableReflection(enable);
        }
    }

    public void CreateWorld(string worldName, string skyBoxImg, string oceanWaterColor, string oceanSurfaceColor)
    {
        // Creates only the world (no land) and does nothing once a world already exists.
        if (m_world == null)
        {
            var worldPrefab = SingletonMonoBehaviour<ResourceManager>.Instance.Load("World/" + worldName);
            var world = Instantiate(worldPrefab) as GameObject;

            m_world = world;
            CheckTimeAndChange();
            setOcean(oceanWaterColor, oceanSurfaceColor);
            setCustomSkyBox(skyBoxImg);
        }
    }

    /// <summary>
    /// 空を変更するかのチェック
    /// </summary>
    private void CheckTimeAndChange()
    {
        if (  GetState() == null)
        {
            return;
        }
        var currentTime = System.DateTime.Now.TimeOfDay;
        var nextState = States.Day;
        // Times exactly on a boundary (06:30, 09:00, 18:30, 20:00) match none of these strict
        // comparisons and keep the Day default.
        if (currentTime > TimeSpan.Parse("06:30:00") && currentTime < TimeSpan.Parse("09:00:00"))
        {
            nextState = States.Dawn;
        }
        else if (currentTime > TimeSpan.Parse("09:00:00") && currentTime < TimeSpan.Parse("18:30:00"))
        {
            nextState = States.Day;
        }
        else if (currentTime > TimeSpan.Parse("18:30:00") && currentTime < TimeSpan.Parse("20:00:00"))
        {
            nextState = States.Sunset;
        }
        else if (currentTime > TimeSpan.Parse("20:00:00") || currentTime < TimeSpan.Parse("06:30:00"))
        {
            nextState =  States.Night;
        }

        // Changes state only when the period differs, so calling this every frame from Update
        // loads a new sky only when a boundary is crossed.
        if (nextState != (States)GetState())
        {
            ChangeState(nextState);
            m_nextChangeTime = Time.time + 30.0f;
        }
    }

    /// <summary>
    /// 経過時間で状態を変更するかのチェック
    /// </summary>
    private void CheckElapseTimeAndChange()
    {
        // Steps the state once per 30 seconds: Night (4) gives 5, which is not above Max and so is
        // entered; from Max, 6 wraps back to Dawn.
        if (m_nextChangeTime < Time.time)
        {
            States s = (States)GetState();
            int nextState = (int)s + 1;
            if (nextState > (int)States.Max)
            {
                nextState = (int)States.Dawn;
            }

            // Stops any cross-fade still running before the next state's Enter starts its own.
            StopAllCoroutines();
            ChangeState((States)nextState);

            m_nextChangeTime = Time.time + 30.0f;
        }
    }



    private void Update()
    {
        CheckTimeAndChange();
    }


    /// <summary>
    /// 早朝
    /// </summary>
    private void Dawn_Enter()
    {
        // Only the first sky is kept directly; each later one cross-fades, moving ambient
        // intensity towards 0.8 here, 1.0 for Day, 0.8 for Sunset and 0.5 for Night.
        GameObject next = LoadSky("sky_dawn");
        if (m_curSky != null)
        {
            StartCoroutine(coChangeSky(m_curSky, next, 0.8f));
        }
        else
        {
            m_curSky = next;
        }
    }

    /// <summary>
    /// 昼
    /// </summary>
    private void Day_Enter()
    {
        GameObject next = LoadSky("sky_day");
        if (m_curSky != null)
        {
            StartCoroutine(coChangeSky(m_curSky, next, 1.0f));
        }
        else
        {
            m_curSky = next;
        }
    }

    /// <summary>
    /// 夕方
    /// </summary>
    private void Sunset_Enter()
    {
        GameObject next = LoadSky("sky_sunset");
        if (m_curSky != null)
        {
            StartCoroutine(coChangeSky(m_curSky, next, 0.8f));
        }
        else
        {
            m_curSky = next;
        }
    }

    /// <summary>
    /// 夜
    /// </summary>
    private void Night_Enter()
    {
        GameObject next = LoadSky("sky_night");
        if (m_curSky != null)
        {
            StartCoroutine(coChangeSky(m_curSky, next, 0.5f));
        }
        else
        {
            m_curSky = next;
        }
    }

    /// <summary>
    /// The new sky starts active so that it is shown and its renderers can be faded.
    /// </summary>
    private GameObject LoadSky(string skyName)
    {
        // Sky prefabs are loaded from the "Sky/" folder of the ResourceManager and instantiated
        // anew on each state change.
        var prefab = SingletonMonoBehaviour<ResourceManager>.Instance.Load("Sky/" + skyName);
        var sky = Instantiate(prefab) as GameObject;
        sky.SetActive(true);
        return sky;
    }

    private IEnumerator coChangeSky(GameObject curSky, GameObject nextSky, float nextAmbientIntensity )
    {
        Renderer[] curRenderers = curSky.GetComponentsInChildren<Renderer>();
        Renderer[] nextRenderers = nextSky.GetComponentsInChildren<Renderer>();

        // The old sky fades from alpha 1 to 0 while the new one fades from 0 to 1, both at 0.3 per
        // second, taking about 3.3 seconds.
        float curAlpha = 1.0f;
        float nextAlpha = 0.0f;

        float speed = 0.3f;

        // Starting ambient value for the lerp, read from the alpha of the current ambient light
        // colour.
        float curAmbientIntensity = RenderSettings.ambientLight.a;

        while (true)
        {
            for (int i = 0; i < curRenderers.Length; i++)
            {
                // Accessing .material gives each renderer its own material instance, so fading one
                // sky does not change shared materials.
                curRenderers[i].material.color = new Color(curRenderers[i].material.color.r, curRenderers[i].material.color.g, curRenderers[i].material.color.b, curAlpha);
            }
            for (int i = 0; i < nextRenderers.Length; i++)
            {
                nextRenderers[i].material.color = new Color(nextRenderers[i].material.color.r, nextRenderers[i].material.color.g, nextRenderers[i].material.color.b, nextAlpha);
            }
            RenderSettings.ambientIntensity = Mathf.Lerp(curAmbientIntensity, nextAmbientIntensity, nextAlpha);

            //徐々に色を変える
            if (curAlpha <= 0.0f && nextAlpha >= 1.0f)
            {
                break;
            }
            curAlpha -= Time.deltaTime * speed;
            curAlpha = Mathf.Clamp(curAlpha, 0.0f, 1.0f);
            nextAlpha += Time.deltaTime * speed;
            nextAlpha = Mathf.Clamp(nextAlpha, 0.0f, 1.0f);

            yield return null;
        }

        if (m_curSky != null)
        {
            // Destroys whatever m_curSky holds at the end of the fade, then makes the faded-in sky
            // the current one.
            DestroyImmediate(m_curSky);
            m_curSky = null;
        }
        m_curSky = nextSky;

        yield return null;
    }
}
