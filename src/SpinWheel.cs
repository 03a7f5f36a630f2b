/*
 * Spins the attached transform as a prize wheel. One second after enabling, BtnClicked draws a
 * random speed and decrement, and Update rotates the wheel, slowing it each frame while mapping
 * the z angle into twelve 30-degree sectors to set WinningAmount. Once speed reaches zero the
 * wheel settles toward a sector boundary, and DisplayPanel is scheduled five seconds later to show
 * the amount and add it to GameController's balance. flag and isBtnClicked mark the phase: both
 * true while spinning, flag false while settling, isBtnClicked false when idle. spinAgain charges
 * 5 and starts another spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinWheel: MonoBehaviour {

	bool flag;
	public float Speed;
	public float Decrease;
	public Text CreditText;
	public int WinningAmount;
	float tempZ;
	public GameObject WinPanel;
	public GameObject spinPanel;

	Transform tempTransform;
	public bool isBtnClicked;

	public static SpinWheel  Instance;

	void Awake(){
		SpinWheel.Instance = this;
		tempTransform = this.transform;
	}

	void OnEnable(){
		
		WinPanel.SetActive (false);
		Invoke("BtnClicked",1f);
	
	}

	public void BtnClicked()
	{
		flag = true;
		isBtnClicked = true;
			// Speed falls by Decrease each frame, not scaled by time, so a spin lasts a frame
			// count: 350 / 1.25 = 280 frames.
			Speed = Random.Range(300,400);
			Decrease = Random.Range(1f,1.5f);

	}
	
	// Update is called once per frame
	void Update () {

		if(flag && Speed>0){
			transform.Rotate(Vector3.back * Speed * Time.deltaTime);
			Speed -= Decrease;
			tempTransform = this.transform;
	
			// eulerAngles.z lies in [0, 360), so one branch always matches; for example z = 95
			// gives 5.
			if(transform.rotation.eulerAngles.z >= 0 && transform.rotation.eulerAngles.z < 30)
			{
				WinningAmount = 15;
			}
			else if(transform.rotation.eulerAngles.z >= 30 && transform.rotation.eulerAngles.z < 60)
			{
				WinningAmount = 0;
			}
			else if(transform.rotation.eulerAngles.z >= 60 && transform.rotation.eulerAngles.z < 90)
			{
				WinningAmount = 20;
			}
			else if(transform.rotation.eulerAngles.z >= 90 && transform.rotation.eulerAngles.z < 120)
			{
				WinningAmount = 5;
			}
			else if(transform.rotation.eulerAngles.z >= 120 && transform.rotation.eulerAngles.z < 150)
			{
				WinningAmount = 10;
			}
			else if(transform.rotation.eulerAngles.z >= 150 && transform.rotation.eulerAngles.z < 180)
			{
				WinningAmount = 25;
			}
			else if(transform.rotation.eulerAngles.z >= 180 && transform.rotation.eulerAngles.z < 210)
			{
				WinningAmount = 0;
			}
			else if(transform.rotation.eulerAngles.z >= 210 && transform.rotation.eulerAngles.z < 240)
			{
				WinningAmount = 5;
			}
			else if(transform.rotation.eulerAngles.z >= 240 && transform.rotation.eulerAngles.z < 270)
			{
				WinningAmount = 15;
			}
			else if(transform.rotation.eulerAngles.z >= 270 && transform.rotation.eulerAngles.z < 300)
			{
				WinningAmount = 25;
			}
			else if(transform.rotation.eulerAngles.z >= 300 && transform.rotation.eulerAngles.z < 330)
			{
				WinningAmount = 10;
			}
			else if(transform.rotation.eulerAngles.z >= 330 && transform.rotation.eulerAngles.z < 360)
			{
				WinningAmount = 5;
			}
		}
		if(Speed <= 0 && isBtnClicked)
		{
			if(flag){
				// Runs only on the first stopped frame, because flag is cleared below; it rounds
				// the angle down to a boundary, e.g. 137.4 becomes 120.
				tempZ = tempTransform.rotation.eulerAngles.z - (tempTransform.rotation.eulerAngles.z % 30);
			}
			
			if(!flag){
			
			// After the snap target is set, each frame nudges half a degree toward it by the shorter
			// way round (0 is reached from 359 too), so the wheel rocks around the boundary rather
			// than resting exactly on it.
			if(Mathf.DeltaAngle(tempZ, transform.rotation.eulerAngles.z) <= 0)
			{
				transform.Rotate(0,0,0.5f);
			}
			}
			
			if(!flag){
			
			if(Mathf.DeltaAngle(tempZ, transform.rotation.eulerAngles.z) > 0)
			{
				transform.Rotate(0,0,-0.5f);
			}		
			}
				flag = false;
				// The IsInvoking and panel checks keep each settling frame from scheduling
				// DisplayPanel again.
				if (!flag && !IsInvoking ("DisplayPanel") && !WinPanel.activeSelf) {
					Invoke ("DisplayPanel", 5f);
				}

		}
	}

	/// <summary>
	/// Setting flag and clearing isBtnClicked leaves Update idle until the next BtnClicked.
	/// </summary>
	void DisplayPanel()
	{
		flag = true;
		isBtnClicked = false;
		WinPanel.SetActive (true);
		CreditText.text = "" + WinningAmount;
		GameController.instance.balanceAmount += WinningAmount;
		GameController.instance.SetBalanceAmount (GameController.instance.balanceAmount);
		CancelInvoke ("DisplayPanel");
	}

	public void spinAgain()
	{
		// The notification is scheduled before the fixed 5 is deducted and the next spin is queued
		// three seconds out.
		LocalNotificationManager.instance.schedule_Local_Notification ();
		GameController.instance.balanceAmount -= 5;
		GameController.instance.SetBalanceAmount (GameController.instance.balanceAmount);
		WinPanel.SetActive (false);
		Invoke ("BtnClicked",3f);
	}

	public void OnPlayClicked()
	{
		WinPanel.SetActive (false);
		spinPanel.SetActive (false);
	}
}
