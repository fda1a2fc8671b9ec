// Stand-in for the bridge to the phone's camera and photo album (on the start object), from which
// the player picks a head image. There is no device here: nothing is taken or picked.
using UnityEngine;

public class AndroidPhoto : MonoBehaviour
{
    public void OpenCamera()
    {
        Debug.Log("AndroidPhoto OpenCamera (no camera)");
    }

    public void OpenPhoto()
    {
        Debug.Log("AndroidPhoto OpenPhoto (no photo album)");
    }
}
