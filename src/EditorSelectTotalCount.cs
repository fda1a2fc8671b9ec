/*
 * In Awake, each instance adds its object's active children to a static total and logs it; nothing
 * here resets the total.
 */
using UnityEngine;

public class EditorSelectTotalCount : MonoBehaviour {
    public static int totalSelectCount = 0;
    void Awake() {
        var count = gameObject.transform.childCount;
        for (int i = 0; i < count; i++) {
            if (gameObject.transform.GetChild(i).gameObject.activeInHierarchy) {
                totalSelectCount++;
            }
        }
        Debug.Log("totalSelectCount: " + totalSelectCount);
    }
}
