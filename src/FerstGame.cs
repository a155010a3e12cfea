/*
 * Public methods show or hide two demo objects and a third object. Hiding an object stops its
 * Animator and moves it back to the position recorded in Start.
 */
using UnityEngine;

public class FerstGame : MonoBehaviour {


	public GameObject Object10;
	public GameObject Object13;
	public GameObject ObjectRyka;

	Vector3 StartPos10;
	Vector3 StartPos13;

	void Start () {
		StartPos10 = Object10.transform.position;
		StartPos13 = Object13.transform.position;
	}

	void Update () {

	}

	public void Active10()
	{
		Object10.SetActive (true);
	}

	public void NotActive10()
	{
		Object10.GetComponent<Animator> ().Stop();
		Object10.SetActive (false);
		Object10.transform.position = StartPos10;
	}

	public void Active13()
	{
		Object13.SetActive (true);
	}

	public void NotActive13()
	{
		Object13.GetComponent<Animator> ().Stop();
		Object13.SetActive (false);
		ObjectRyka.SetActive (false);
		Debug.Log (StartPos13);
		Object13.transform.position = StartPos13;
		// The third object goes back to Object10's start position, because it has no start
		// position of its own.
		ObjectRyka.transform.position = StartPos10;
	}

	public void RykaActive()
	{
		ObjectRyka.SetActive (true);
	}

	public void Anim2()
	{
		this.gameObject.GetComponent<Animator> ().SetBool ("Anim2", true);
	}
}
