/*
 * Plays a clip chosen by array index through this object's AudioSource. The last instance to wake
 * is kept in _sound.
 */
using UnityEngine;

namespace CYLARIA.Sound {
	public class SingleSound : MonoBehaviour {
		public static SingleSound _sound;
		public AudioClip[] clips;

		private void Awake() {
			_sound = this;
		}

		public void PlaySound(int index) {
			GetComponent<AudioSource>().PlayOneShot(clips[index]);
		}
	}
}
