/*
 * Edits a shooter's offset. Initial places the gizmo at the gun plus offsetPos and clones one
 * arrow per branch angle. Update writes the gizmo's current offset back into the config each
 * frame.
 */
using GS2;
using UnityEngine;

public class ShooterGizmo : MonoBehaviour
{
	public GameObject arrow;
	Unit gun;
	ShooterCommonAffectCD shooterCD;
	public void Initial(Unit unit, ShooterCommonAffectCD cd)
	{
		gun = unit;
		shooterCD = cd;
		transform.position = unit.transform.position + cd.offsetPos;
		//Initilize branch
		for (int i = 0; i < cd.branchs.Count; i++)
		{
			float angle = cd.branchs[i];
			var arrowGo = GameObject.Instantiate<GameObject>(arrow);
			arrowGo.transform.SetParent(arrow.transform.parent);
			arrowGo.transform.localPosition = Vector3.zero;
			arrowGo.SetActive(true);
			// Each arrow takes the gun's rotation plus a roll of angle degrees about its local Z.
			arrowGo.transform.rotation = unit.transform.rotation * Quaternion.Euler( 0, 0,angle);
		}
		gameObject.SetActive(true);

	}
	void Update()
	{
		shooterCD.offsetPos = transform.position - gun.transform.position;
	}
}
