using UnityEngine;

/// <summary>
/// Power gauge. Holding A in a turn spends power, faster for a higher dulability; the gauge refills
/// while it is not used and never passes Global.powerMax.
/// </summary>
public class PowerBar : MonoBehaviour {
	public float dulability = 0.7f;
	private const float useSpeed = 0.5f;
	private const float refillSpeed = 0.2f;

	private UIProgressBar bar;
	private float power;
	private bool used;

	void Start () {
		bar = GetComponent<UIProgressBar>();
		power = Global.powerMax;
		bar.value = power;
	}

	void Update () {
		if(!used){
			power += refillSpeed*Time.deltaTime;
		}
		if(power > Global.powerMax){
			power = Global.powerMax;
		}
		used = false;
		bar.value = power;
	}

	public bool UsePower(){
		used = true;
		if(power <= 0.0f){
			return false;
		}
		power -= dulability*useSpeed*Time.deltaTime;
		if(power < 0.0f){
			power = 0.0f;
		}
		return true;
	}

	public float getValue(){
		return power;
	}
}
