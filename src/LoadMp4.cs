/*
 * Plays a named video from the Mp4 folder full screen on black, scaled to fill and cancelled by
 * input.
 */
using UnityEngine;
 
 
public class LoadMp4 : MonoBehaviour {
 
 
    public void PlayVideo(string sMp4Name)
    {
        Handheld.PlayFullScreenMovie("Mp4/"+sMp4Name, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);  
    }
}
