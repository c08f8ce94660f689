/*
 * Awards one point each time the player enters this trigger. The flag ignores repeat enters until
 * the player exits.
 */
using UnityEngine;

public class ScorePoint : MonoBehaviour{
	private bool isTriggered;

	private void OnTriggerEnter2D(Collider2D other) {
		if(isTriggered)
			return;

		if (other.CompareTag("Player")) {
			isTriggered = true;
			GameControl.m_control.AddPoint();
		}
	}

	private void OnTriggerExit2D(Collider2D other) {
		if(!isTriggered || !other.CompareTag("Player"))
			return;
		
		isTriggered = false;
	}
}
