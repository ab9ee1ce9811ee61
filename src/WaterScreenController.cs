/*
 * Plays a one-shot water overlay effect. Refresh restarts a coroutine that shows the overlay at a
 * random roll and then, each frame, lowers the material's "_Strength" from 50 toward 0 while
 * sliding it down. Stop cancels the animation, hides the overlay and sets the strength to zero.
 */
using UnityEngine;
using System.Collections;

public class WaterScreenController : MonoBehaviour
{    
    public GameObject m_waterScreen = null;

    public WaterScreenController()
    {
    }

    public void Start()
    {
        m_waterScreen.SetActive(false);
    }

    public void Refresh()
    {
        // Stopping first means repeated Refresh calls restart the effect from full strength
        // instead of running two animations at once.
        this.StopAllCoroutines();
        this.StartCoroutine(this.coAnimation());
    }

    private IEnumerator coAnimation()
    {
        m_waterScreen.SetActive(true);
        m_waterScreen.transform.localPosition = Vector3.zero;
        // The integer overload of Random.Range returns a value from -180 to 179 degrees.
        m_waterScreen.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-180, 180));
        
        // Reading Renderer.material gives this renderer its own material instance, so the strength
        // changes only affect this overlay.
        Renderer r = m_waterScreen.GetComponentInChildren<Renderer>();

        if(r != null && r.material != null)
        {
            float strength = 50;
            r.material.SetFloat("_Strength", strength);
            while(true)
            {
                r.material.SetFloat("_Strength", strength);
                // Falling 60 per second from 50, the effect lasts about 0.83 seconds and moves the
                // overlay down about 0.08 units at 0.1 units per second.
                strength -= Time.deltaTime * 60;
                if(strength <= 0)
                {
                    // The overlay stays active at zero strength after the loop; only Stop hides
                    // it.
                    r.material.SetFloat("_Strength", 0);
                    break;
                }

                m_waterScreen.transform.localPosition = new Vector3(m_waterScreen.transform.localPosition.x, m_waterScreen.transform.localPosition.y - Time.deltaTime * 0.1f, m_waterScreen.transform.localPosition.z);
                yield return null;
            }
                
        }
        yield return null;
    }


    public void Stop()
    {
        this.StopAllCoroutines();
        m_waterScreen.SetActive(false);
        Renderer r = m_waterScreen.GetComponentInChildren<Renderer>();

        if(r != null && r.material != null)
        {
            r.material.SetFloat("_Strength", 0);
        }
    }
}
