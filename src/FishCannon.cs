/*
 * Plain holder with no behaviour that collects the FairyGUI widgets, model view, Unity objects and
 * animators of one cannon seat, so other code can reach them through one reference. Every field is
 * public, and nothing is filled or checked here.
 */
using FairyGUI;
using UnityEngine;

public class FishCannon
{
	public GObject info;
	public GTextField nameTextField;
	public GTextField bulletOrGoldTextField;
	public GTextField bottomGunValueTextField;
	public GTextField topGunValueTextField;
	public GObject wing1;
	public GObject wing2;
	public GObject jia;
	public GObject jian;
	public GComponent paotai_all, huluParent;
	public GObject hulu;
	public GGraph huluwaGraph;
	public GameObject pugongGo;
	public GameObject dazhaoGo;
	public GGraph linhuGraph;
	public GObject huluAnchorObj;
	public GObject huluPointParentObj;
	public GObject huluPointObj;
	public GObject lampstand;
	public GLoader bulletOrGold;
	public ModelView modelView;
	public RenderImage renderImage;
	public GameObject linghu, linghuEffect;
	public Animator linghuAnim;
	public Animator modelAnim, modelAnim2;
}
