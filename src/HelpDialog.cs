/*
 * Drives a tutorial overlay built from two sub-panels: guideObject, paired with InfoLabel, and
 * tipsObject, paired with InfoLabel1. The enum overload of InitDialog is the full setup. It shows
 * the dialog, hides every direct child, sets helpBg from showBg, then reactivates one sub-panel,
 * places it and writes its label. When inital is true it also restarts the AlphaAnimalControl
 * tween. The int overload activates nothing: it hides one sub-panel, writes the other label and,
 * for some indices, changes panel depth or dims InfoLabel1. Position, depth and color persist
 * between calls, so the result of a call can depend on earlier ones.
 */
using UnityEngine;

public class HelpDialog : MonoBehaviour
{
	/// <summary>
	/// Label written by every step that shows guideObject in the enum overload, and by the
	/// int-overload steps that hide tipsObject.
	/// </summary>
	public UILabel InfoLabel;
	
	/// <summary>
	/// Label written by steps that show tipsObject in the enum overload, and by int-overload steps
	/// that hide guideObject; some of those steps also dim its color.
	/// </summary>
	public UILabel InfoLabel1;
	
	/// <summary>
	/// Backdrop whose active flag ends up equal to showBg after each enum-overload call, whether or
	/// not it is one of the children hidden first.
	/// </summary>
	public GameObject helpBg;
	
	public GameObject guideObject;
	
	public GameObject tipsObject;
	
	/// <summary>
	/// Tween restarted from its beginning only when a step is opened with inital true. Calls with
	/// inital false leave it where it is, so rewriting the text of a step already on screen does
	/// not replay it.
	/// </summary>
	public UITweener AlphaAnimalControl;
	/// <summary>
	/// Takes a step number and, for the matched case, hides the sub-panel that step does not use
	/// and writes the text of the other label. It never activates anything, so whatever is already
	/// visible stays visible. Numbers without a case, such as 13, 14, 20, 22, 28, 29 or any
	/// negative value, change nothing.
	/// </summary>
	public void InitDialog(int index)
	{
		switch (index) {
			case 0:
				// NGUI draws panels with higher depth above those with lower depth. This step sets
				// 12, while indices 1, 6, 9 and 15 set 15; every other index keeps whatever depth
				// the last call left.
				GetComponent<UIPanel>().depth = 12;
				NGUITools.SetActive(tipsObject,false);
				InfoLabel.text = "Ok,[65ea37]Apprentice Hunter[-]. So you're ready for your upgrading trial? Bring me back your prey to prove your skills.";
				break;
			case 1:
				GetComponent<UIPanel>().depth = 15;
				NGUITools.SetActive(tipsObject,false);
				InfoLabel.text = "This is your target. Be careful, do not break its' beautiful angle.";
				break;
			case 2:
				// Multiplying a Color scales all four channels, so this gives 0.5 red, green, blue
				// and alpha: grey at half opacity. No code in this class sets the color back, so
				// once any dimming step has run, later steps such as 8 or 10 still draw with it.
				InfoLabel1.color = Color.white*0.5f;
				InfoLabel1.text = "Move your finger on the screen.Try to find your target.";
				NGUITools.SetActive(guideObject,false);
				break;
			case 3:
				InfoLabel1.color = Color.white*0.5f;
				InfoLabel1.text = "Aim and shot when you are ready!";
				NGUITools.SetActive(guideObject,false);
				break;
			case 4:
				InfoLabel.text = "Oops, you almost had it! Concentrate on your target and try again!";
				NGUITools.SetActive(tipsObject,false);
				break;
			case 5:
				InfoLabel.text = "Well done. You've completed the upgrading trial. Now you may call yourself an [65ea37]Advanced Hunter[-]. Congratulations!";
				NGUITools.SetActive(tipsObject,false);
				break;
			case 6:
				GetComponent<UIPanel>().depth = 15;
				InfoLabel.text = "You could sharpen your skills by finish quest in [65ea37]Trials of Hunter[-]!";
				NGUITools.SetActive(tipsObject,false);
				break;
			case 7:
				InfoLabel.text = "Yet you need to buy a [65ea37]Rifle[-] for this mission. Let us get one from the [65ea37]Hunting Gear Store[-] now.";
				NGUITools.SetActive(tipsObject,false);
				break;
			case 8:
				InfoLabel1.text = "Tap here to enter Hunting Gear Store.";
				NGUITools.SetActive(guideObject,false);
				break;
			case 9:
				GetComponent<UIPanel>().depth = 15;
				InfoLabel1.text = "Tap here and find a suitable position.";
				NGUITools.SetActive(guideObject,false);
				break;
			case 10:
				InfoLabel1.text = "To buy a quality rifle is very important for a hunter.";
				NGUITools.SetActive(guideObject,false);
				break;
			// Step 11 hides guideObject and writes no text, so both labels keep their previous
			// strings.
			case 11:				
				NGUITools.SetActive(guideObject,false);
				break;
			case 12:
				NGUITools.SetActive(tipsObject,false);
				InfoLabel.text = "That's an awesome weapon. Equip it now and finish your task!";
				break;
			// Depth is set after the text here; the order does not matter, as neither call reads
			// what the other writes.
			case 15:
				InfoLabel1.text = "Ready to roll out! Let us shoot something!";
				NGUITools.SetActive(guideObject,false);
				GetComponent<UIPanel>().depth = 15;
				break;
			case 16:
				InfoLabel1.text = "Tap here and find a suitable position.";
				NGUITools.SetActive(guideObject,false);
				break;
			case 17:
				InfoLabel1.text = "Tap here to bring up your sight.It will make it easier to target the oryx.";
				NGUITools.SetActive(guideObject,false);
				break;
			case 18:	
				InfoLabel1.color = Color.white*0.5f;
				InfoLabel1.text = "Slide the zoom button, get a clear vision of your target.";
				NGUITools.SetActive(guideObject,false);
				break;		
			case 19:
				InfoLabel1.color = Color.white*0.5f;
				InfoLabel1.text = "Aim and shot when you are ready!";
				NGUITools.SetActive(guideObject,false);
				break;	
			case 21:
				InfoLabel.text = "We got lots of orders from wolrdwide buyers.Finish the [65ea37]Bounty Huntings[-] if you need [65ea37]more money[-].";
				NGUITools.SetActive(tipsObject,false);
				break;	
			case 23:
				NGUITools.SetActive(guideObject,false);
				InfoLabel1.text ="Tap to use Thermal to spot organs of the prey.";
				break;
			case 24:
				NGUITools.SetActive(guideObject,false);
				InfoLabel1.text ="Aim at the Lung, get a one shot kill.";
				break;
			
			case 25:
				NGUITools.SetActive(guideObject,false);
				InfoLabel1.text = "TVG is overheated and needs cooling down before you can use it.";
				break;
			case 26:
				NGUITools.SetActive(guideObject,false);
				InfoLabel1.text = "You can use [65ea37]Energy drink[-] to enhance your ability.";
				break;
			case 27:
				NGUITools.SetActive(guideObject,false);
				InfoLabel1.text = "Tap the button at proper timing to eliminate your target.";
				break;
			case 30:
				InfoLabel1.color = Color.white*0.5f;
				InfoLabel1.text = "Nice shot! Now bring down another one.";
				NGUITools.SetActive(guideObject,false);
				break;
		}
	}
	/// <summary>
	/// Full setup for a named tutorial step. showBg defaults to true, so callers that omit it get
	/// the backdrop. Enum values without a case end with every direct child hidden and only helpBg
	/// following showBg.
	/// </summary>
	public void InitDialog(GameHelperManager.HELPINDEXSTATE helpindexstate,bool inital,bool showBg = true)
	{
		// Activating the dialog first means a child becomes visible as soon as it is set active
		// again. The loop clears what the previous step showed, so only the sub-panel chosen by
		// the case, plus helpBg when showBg is true, ends up on screen.
		gameObject.SetActive(true);
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
		helpBg.SetActive(showBg);
		switch (helpindexstate) {
			case GameHelperManager.HELPINDEXSTATE.TRUCK_START_SHOW_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "Ok,[65ea37]Apprentice Hunter[-]. So you're ready for your upgrading trial? Bring me back your prey to prove your skills.";
				// Resetting before playing makes a tween that already finished run again from its
				// start value.
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_SHOW_CASE_STATE:
				NGUITools.SetActive(guideObject,true);
				// guideObject is moved only here, by the won and fail cases, which put it back at
				// the origin, and by the stun grenade case. Other guideObject cases keep the last
				// position set, so the order in which steps are shown decides where it appears.
				guideObject.transform.localPosition = new Vector3(400,0,0);
				InfoLabel.text = "This is your target. Be careful, do not break its beautiful angle.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_LOOK_TURN_STATE:
				NGUITools.SetActive(tipsObject,true);
				// tipsObject positions are local to its parent. Cases that set none, such as the
				// weapon store and attack help steps, reuse the position left by the last step
				// that did.
				tipsObject.transform.localPosition = new Vector3(0,140,0);
				InfoLabel1.text = "Move your finger on the screen.Try to find your target.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_STATE:
				NGUITools.SetActive(tipsObject,true);
				// -0 equals 0 for a float, so this is (380, 0, 0).
				tipsObject.transform.localPosition = new Vector3(380,-0,0);
				InfoLabel1.text = "Aim and shot when you are ready!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_NEXT_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(0,140,0);
				InfoLabel1.text = "Nice shot! Now bring down another one.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_WON_STATE:			
				NGUITools.SetActive(guideObject,true);
				guideObject.transform.localPosition = Vector3.zero;
				InfoLabel.text = "Well done. You've completed the upgrading trial. Now you may call yourself an [65ea37]Advanced Hunter[-]. Congratulations!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_FAIL_STATE:
				NGUITools.SetActive(guideObject,true);
				guideObject.transform.localPosition = Vector3.zero;
				InfoLabel.text = "Oops, you almost had it! Concentrate on your target and try again!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			// This step activates no sub-panel. After the child loop, only helpBg can be visible,
			// and the tween restarts when inital is true.
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_CLICK_STATE:
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_RETURN_MAIN_HUNTING_MENU_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "Yet you need to buy a [65ea37]Rifle[-] for this mission. Let us get one from the [65ea37]Hunting Gear Store[-] now.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_GO_WEAPON_STORE_STATE:
				// No position is set here, so tipsObject appears wherever the previous tips step
				// left it.
				NGUITools.SetActive(tipsObject,true);
				InfoLabel1.text = "Tap here to enter Hunting Gear Store.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_TYPE_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(100,155,0);
				InfoLabel1.text = "To buy a quality rifle is very important for a hunter.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "That's an awesome weapon. Equip it now and finish your task!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_GO_HUNTING_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(460,-180,0);
				InfoLabel1.text = "Ready to roll out! Let us shoot something ..less energetic.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SELECT_MISSSION_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "You could sharpen your skills by finish quest in [65ea37]Trials of Hunter[-]!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_OPEN_SIGHT_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(-390,-100,0);
				InfoLabel1.text = "Tap here to bring up your sight.It will make it easier to target the zebra.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;		
			
			case GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SHOT_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(-450,110,0);
				InfoLabel1.text = "Aim and shot when you are ready!";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.CHANGE_MISSION_TIPS_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "We got lots of orders from worldwide buyers.Finish the [65ea37]Bounty Huntings[-] if you need [65ea37]more money[-].";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;	
			case GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GIVE_TIPS:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "This mission requires [65ea37]Thermal Vision Goggles a.k.a. TVG[-]. Put it on and get a lung shot.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			
			case GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_CLICK_THERMAL:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(0,-170,0);
				InfoLabel1.text = "Tap to active thermal vision to spot organs of the prey.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(-450,110,0);
				InfoLabel1.text = "Aim at the [65ea37]Lung[-], get a one shot kill.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_WEAPON_STATE:
				NGUITools.SetActive(guideObject,true);
				InfoLabel.text = "OK. By the way, you can keep this [65ea37]TVG[-]. Take a look at it in the Hunting Gear Store.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
		
			case GameHelperManager.HELPINDEXSTATE.STUN_GRENADE_STATE:
				NGUITools.SetActive(guideObject,true);
				guideObject.transform.localPosition = new Vector3(-400,-100,0);
				InfoLabel.text = "You can use [65ea37]Stun Grenade[-] to stun animals, make the hunt easier.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.BATTERY_USE_TIPS:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(0,-170,0);
				InfoLabel1.text = "TVG is overheated. Use Efficient Coolant to make Thermal Vision available immediately.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.ATTACK_HELP_TIPS:
				NGUITools.SetActive(tipsObject,true);
				InfoLabel1.text = "Tap the button at proper timing to eliminate your target.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
			case GameHelperManager.HELPINDEXSTATE.UPGRADE_HELP_TIPS_ONE:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(90,-60,0);
				InfoLabel1.text = "Upgrade your weapon to make the hunt easier.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
		
			// Sets the same position and text as UPGRADE_HELP_TIPS_ONE, so the two enum values
			// look the same on screen.
			case GameHelperManager.HELPINDEXSTATE.UPGRADE_HELP_TIPS_TWO:
				NGUITools.SetActive(tipsObject,true);
				tipsObject.transform.localPosition = new Vector3(90,-60,0);
				InfoLabel1.text = "Upgrade your weapon to make the hunt easier.";
				if(inital)
				{
					AlphaAnimalControl.ResetToBeginning();
					AlphaAnimalControl.PlayForward();
				}
				break;
		}
	}
	void Start ()
	{
	
	}
	void Update ()
	{
		
	}
}
