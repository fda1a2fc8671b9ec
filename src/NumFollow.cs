using UnityEngine;

public class NumFollow : MonoBehaviour
{
    public GameObject follow;//跟谁跑，目标活跃，显隐

    // Update is called once per frame
    void Update()
    {
        // Does nothing while the target is missing or inactive.
        if (follow != null && follow.activeSelf)
        {
            Debug.Log(follow.transform.localScale);
        }
    }
}
