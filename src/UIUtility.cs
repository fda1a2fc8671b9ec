using FairyGUI;
using UnityEngine;

/// <summary>
/// Helpers the screens share: sizing a form's pane, clicking a button from code, effects.
/// </summary>
public class UIUtility
{
    private static UIUtility instance;

    public static UIUtility Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIUtility();
            }
            return instance;
        }
    }

    /// <summary>
    /// Makes a form's pane fill the screen.
    /// </summary>
    public void SetUISize(GComponent pane)
    {
        pane.SetSize(GRoot.inst.width, GRoot.inst.height);
    }

    /// <summary>
    /// Clicks a button as the player would, so its handlers and selection run.
    /// </summary>
    public void ClickButton(GButton button)
    {
        button.FireClick(false);
    }

    /// <summary>
    /// Puts the effect prefab at path into holder, at pos with scale and rotation, and gives its
    /// instance.
    /// </summary>
    public GameObject PlayEffect(string path, GGraph holder, Vector3 pos, Vector3 scale, Vector3 rot, bool loop, bool inFront)
    {
        GameObject effect = (GameObject)Object.Instantiate(Resources.Load(path));
        effect.transform.localPosition = pos;
        effect.transform.localScale = scale;
        effect.transform.localEulerAngles = rot;
        holder.SetNativeObject(new GoWrapper(effect));
        return effect;
    }

    /// <summary>
    /// Puts a 2D effect prefab into holder, as PlayEffect does.
    /// </summary>
    public GameObject PlayRes2DEffect(string path, GGraph holder, Vector3 pos, Vector3 scale, Vector3 rot, bool loop, bool inFront, bool flip)
    {
        return PlayEffect(path, holder, pos, scale, rot, loop, inFront);
    }
}
