using UnityEngine;

namespace net.priririx.zigzag{
	/// <summary>
	/// A car of the shop; templatePlayer is the object the shop shows.
	/// </summary>
	[System.Serializable]
	public class PlayerTemplate {
		public string name;
		public int cost;
		public bool isBuy;
		public GameObject templatePlayer;
	}
}
