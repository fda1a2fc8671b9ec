/*
 * Each frame, while a follow target is set and GetMyMainSkillID for the FOLLOW effect is not -1,
 * this places the FairyGUI graph at the target's screen position and keeps the object unrotated.
 * Otherwise it deactivates the object, which stops its updates.
 */
using FairyGUI;
using UnityEngine;
 

public class FollowAndFixedRotation : MonoBehaviour {


    public Transform follow;
    
    internal GGraph graph;

    // Update is called once per frame
    void Update()
    {   
        if (follow != null && FishingUtility.GetMyMainSkillID(SkillEffect.FOLLOW) != -1)
        {
            //1. 让图标跟着hwl6走
            graph.position = FishingUtility.GetFGuiScreenPos(follow.position);

            //2. 保持图标"起立行正”
            gameObject.transform.rotation = Quaternion.identity;
        }
        else
        {
            //3. hwl6无Skill时，自动隐藏FollowAndFixedRotation
            gameObject.SetActive(false);
        }
    }
}
