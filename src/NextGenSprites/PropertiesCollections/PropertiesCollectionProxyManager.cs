using UnityEngine;

namespace NextGenSprites.PropertiesCollections
{
	/// <summary>
	/// <para>This is the host component for the Properties Collection functionality.</para>
	/// </summary>
	[UnityEngine.HelpURLAttribute("http://wiki.next-gen-sprites.com/doku.php?id=scripting:propertiescollection#manager")]
	[AddComponentMenu("NextGenSprites/Properties Collection/Remote/Manager - Host")]
	public class PropertiesCollectionProxyManager : PropertiesCollectionBase
	{
		/// <summary>
		/// The Renderer on this GameObject which serves as a template for initializing the properties array.
		/// </summary>
		public SpriteRenderer SourceObject;

		/// <summary>
		/// A string value that identifies the Proxy.
		/// In order to be updated correctly, this value has to match on both, server host
		/// and client instance.
		/// </summary>
		public string ReferenceId = "GIVE ME A NAME";

		/// <summary>
		/// When check, the target will be this game object on the client instance.
		/// </summary>
		public bool TargetThis = true;

		/// <summary>
		/// Setup waits for Start, so every object's Awake in the scene has already run before
		/// InitManager is called. ReferenceId must match on server host and client for updates to
		/// reach this proxy.
		/// </summary>
		private void Start()
		{
			InitManager();
		}
	}
}
