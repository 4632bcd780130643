using UnityEngine;

/// <summary>
/// The time-out image. Its animation grows it from nothing to full size over one second, then
/// the scene's MultiManager shows the result.
/// </summary>
public class TimeOutImg_m : MonoBehaviour
{
    bool bIsChange;
    float fChangeTime;

    /// <summary>
    /// Starts the animation from size 0.
    /// </summary>
    public void ChangeStart()
    {
        bIsChange = true;
        fChangeTime = 0f;
        transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Grows the image on scaled time. When it reaches full size, the animation stops and
    /// ResultSet runs once.
    /// </summary>
    void Update()
    {
        if (bIsChange == true)
        {
            fChangeTime += Time.deltaTime;
            if (fChangeTime >= 1f)
            {
                fChangeTime = 1f;
                bIsChange = false;
            }
            transform.localScale = new Vector3(fChangeTime, fChangeTime, fChangeTime);

            if (bIsChange == false)
            {
                FindObjectOfType<MultiManager>().ResultSet();
            }
        }
    }
}
