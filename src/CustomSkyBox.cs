/*
 * Shows or hides a skybox mesh; an empty name hides it, any other name loads that texture from
 * Resources under "Sky/skybox/".
 */
using UnityEngine;

public class CustomSkyBox : MonoBehaviour
{
	public MeshRenderer m_meshRenderer;

    public void setTexture(string skyBoxImg)
    {
        if (string.IsNullOrEmpty(skyBoxImg))
        {
            m_meshRenderer.gameObject.SetActive(false);
            return;
        }

        m_meshRenderer.gameObject.SetActive(true);
        m_meshRenderer.material.mainTexture = Resources.Load<Texture>("Sky/skybox/" + skyBoxImg);
    }
}
