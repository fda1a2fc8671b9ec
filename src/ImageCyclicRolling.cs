/*
 * Moves this object left by SPEED each frame and jumps it right by one tile width once x reaches
 * minus half that width, so a tiled image scrolls seamlessly. E.g. a width of 20 jumps at -10.
 */
using UnityEngine;

//无缝滚动
public class ImageCyclicRolling : MonoBehaviour {

    public GameObject single;
    public float SPEED = 0.5f ;
     
    private float singleWidth = 0;
    private void Start()
    {
        singleWidth = single.GetComponent<MeshFilter>().mesh.bounds.size.x * single.transform.localScale.x;
    }

    // Update is called once per frame
    void Update () {
        transform.Translate(new Vector3(-SPEED, 0, 0));
        if (transform.localPosition.x <= (-singleWidth /2))
        {
             transform.localPosition = transform.localPosition+new Vector3(singleWidth,0,0);
        }
    }
}
