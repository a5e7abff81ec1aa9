using UnityEngine;

namespace net.priririx.zigzag{
	/// <summary>
	/// A map of the shop: the ground, the road and the background colour it gives the game.
	/// </summary>
	[System.Serializable]
	public class GameTemplate {
		public string name;
		public int cost;
		public bool isBuy;
		public Material groundMaterial;
		public Material roadMaterial;
		public Color backgroundColor;
	}
}
