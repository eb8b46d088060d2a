/*
 * Shows a centered message card and hides it by moving it off-screen. Open shows custom text,
 * swaps in a new listener and closes the card after two seconds. The victory and loss cards stay
 * up until clicked and then load the main menu. Every Close notifies all registered listeners,
 * including the Close run in OnAwake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CaptureInfoCardManager : XMonoObject {
	public static CaptureInfoCardManager Current;
	private bool opened = false;
	private float runningTime;
	/// <summary>
	/// True for timed cards shown by Open; false for victory and loss cards, which wait for a
	/// click.
	/// </summary>
	private bool applyRunningTime;
	protected override void OnAwake ()
	{
		base.OnAwake ();
		CaptureInfoCardManager.Current = this;
		this.Close ();
	}
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		if(this.opened){
			this.runningTime += Time.deltaTime;
			// Checked every frame, so a timed card closes on the first frame at or after two
			// seconds.
			if( 2.0f <= this.runningTime && this.applyRunningTime){
				this.Close ();
			}
		}
	}
	public bool Opened(){
		return this.opened;
	}

	public void OnClicked(){
		// Clicking a victory or loss card returns to the main menu; clicking a timed card only
		// closes it early.
		if(this.applyRunningTime == false){
			SceneManager.LoadScene ("SceneMainMenu");
		}
		this.Close ();
	}

	public void OpenVictoryCard(){
		this.GetComponent<RectTransform> ().anchoredPosition = XVector2Helper.Create (0f, 0f);
		this.GetComponentInChildren<UnityEngine.UI.Text> ().text = "Congratulations!\nYou Win!";
		this.opened = true;
		this.runningTime = 0;
		this.applyRunningTime = false;
	}

	public void OpenLoseCard(){
		this.GetComponent<RectTransform> ().anchoredPosition = XVector2Helper.Create (0f, 0f);
		this.GetComponentInChildren<UnityEngine.UI.Text> ().text = "You lose!";
		this.opened = true;
		this.runningTime = 0;
		this.applyRunningTime = false;
	}


	public void Open(NationAttibute nationAttribute, string text, ICaptureInfoCardManager eventListener){
		this.GetComponent<RectTransform> ().anchoredPosition = XVector2Helper.Create (0f, 0f);
		this.GetComponentInChildren<UnityEngine.UI.Text> ().text = text;
		this.opened = true;
		this.runningTime = 0;
		// RemoveEventListener runs before RegisterEventListener, so the listener from an earlier
		// Open is not kept alongside this one.
		this.RemoveEventListener ();
		this.RegisterEventListener (eventListener);
		this.applyRunningTime = true;
	}
	public void Close(){
		this.GetComponent<RectTransform> ().anchoredPosition = XVector2Helper.Create (XDeviceInfo.ScreenSizeScreenCoordinate ().x * -100f, 0f);
		this.opened = false;
		// This runs on every Close, whether it comes from the timer, a click or another caller.
		foreach(ICaptureInfoCardManager eventListener in this.GetEventListener<ICaptureInfoCardManager>()){
			eventListener.ICaptureInfoCardManager_Closed ();
		}
	}
}
