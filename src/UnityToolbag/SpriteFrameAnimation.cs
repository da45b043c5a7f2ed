/*
 * Asset created from the Create menu that holds ordered sprite frames, a loop flag and a frame
 * duration.
 */
using UnityEngine;

namespace UnityToolbag {
	[CreateAssetMenu(order = 1000)]
	public class SpriteFrameAnimation : ScriptableObject {
		public bool loop;
		public float frameDuration = 15;
		public Sprite[] frames = new Sprite[0];
	}
}
