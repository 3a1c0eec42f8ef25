/*
 * Multiplies the attached camera's aspect once at Start; for example, 1.78 × 0.5 gives 0.89.
 */
using UnityEngine;

public class AspectRatio : SafeBehaviour
{
    public float aspectRatio;

    private void Start()
    {
        GetComponent<Camera>().aspect *= aspectRatio;
    }
}
