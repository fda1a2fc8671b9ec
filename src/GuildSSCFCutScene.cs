/*
 * Plays a roll of six dice. Construction places a 3D dice model in each of six graph holders and
 * hooks the display label of transition t1. playTrans stores the results and the completion
 * action, then starts the transition. When the transition reaches display, each die is reset and
 * plays the animation named for its result, and a 1.3-second timer then clears the roll flag on
 * GuildSSCF and runs the action. SetState instead poses the dice directly, without the roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FairyGUI;

public class GuildSSCFCutScene : GComponent{
	public Transition trans;
	private List<GGraph> items = new List<GGraph>();
	private List<GameObject> obj = new List<GameObject>();
	public List<Animator> anis = new List<Animator>();
	private List<string> result;
	private Action func;
	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		items.Add(GetChild("dice1").asCom.GetChild("icon").asGraph);
		items.Add(GetChild("dice2").asCom.GetChild("icon").asGraph);
		items.Add(GetChild("dice3").asCom.GetChild("icon").asGraph);
		items.Add(GetChild("dice4").asCom.GetChild("icon").asGraph);
		items.Add(GetChild("dice5").asCom.GetChild("icon").asGraph);
		items.Add(GetChild("dice6").asCom.GetChild("icon").asGraph);
		trans = GetTransition("t1");
		// obj and anis are filled in the same order as items, so index i refers to the same die in
		// all three lists.
		for(int i = 0;i < items.Count; i++){
			obj.Add(UIUtility.Instance.ShowModel("Shaizi",items[i],new Vector3(0,0,1000),new Vector3(40,40,40),new Vector3(-38,0,00)));
			anis.Add(obj[i].GetComponent<Animator>());
		}
		trans.SetHook("display",shakeCallback);
	}
	private void TimerCallBack(object o){
		GuildSSCF.Instance.isRoll = false;
		Timers.inst.Remove(new TimerCallback(TimerCallBack));
		if(func!=null){
			func();
		}
	}
	public void SetState(List<string> states){
		for(int i=0;i<items.Count;i++){
			anis[i].Play("New State");
			if(i<states.Count){
				// Each value from 1 to 6 selects a fixed rotation; for example, "3" gives
				// (-38,0,90). Other numbers leave the rotation unchanged, and dice beyond the end
				// of states only have their animation reset.
				switch(int.Parse(states[i])){
				case 1:
					obj[i].transform.localEulerAngles = new Vector3(52,0,0);
					break;
				case 2:
					obj[i].transform.localEulerAngles = new Vector3(-38,0,0);
					break;
				case 3:
					obj[i].transform.localEulerAngles = new Vector3(-38,0,90);
					break;
				case 4:
					obj[i].transform.localEulerAngles = new Vector3(-128,0,180);
					break;
				case 5:
					obj[i].transform.localEulerAngles = new Vector3(-38,0,270);
					break;
				case 6:
					obj[i].transform.localEulerAngles = new Vector3(-38,0,180);
					break;
				} 
			}
		}
	}
	public void playTrans(List<string> result,Action func){
		this.func = func;
		this.result = result;
		trans.Play();
	}
	public void setObjVisible(bool state){
		for(int i = 0;i < obj.Count; i++){
			obj[i].SetActive(state);
		}
	}
	private void shakeCallback(){
		for(int i=0;i<items.Count;i++){
			obj[i].transform.localEulerAngles = new Vector3(-38,0,0);
			// result needs an entry for each of the six dice.
			anis[i].Play("Shaizi_"+result[i]);
		}
		// With a repeat count of 0 the FairyGUI timer keeps repeating, which is why TimerCallBack
		// removes itself on its first call.
		Timers.inst.Add(1.3f, 0, TimerCallBack);
	}
}
