using System;
using UnityEngine;

namespace com.calroRix.VkUnityPlugin
{
	/// <summary>
	/// Carries the URL in and the WWW result out. CustomData is only passed along to onFinished.
	/// </summary>
	public class DownloadRequest{
		/// <summary>
		/// the donwload url s
		/// </summary>
		public string url {get; set;}
		/// <summary>
		/// called when donwlaod done
		/// </summary>
		public Action<DownloadRequest> onFinished {get;set;}
		
		/// <summary>
		/// for returning result of downloader
		/// </summary>
		/// <value>The download result.</value>
		public WWW DownloadResult{get;set;}
		/// <summary>
		/// Custom callback data that is passed to onFinished function
		/// </summary>
		public object[] CustomData{get;set;}
	}
}
