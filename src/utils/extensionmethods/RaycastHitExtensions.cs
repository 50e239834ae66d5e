using UnityEngine;
using System.Collections.Generic;

using net.cape.legoelves.view.hiddenobject;

namespace utils.extensionmethods
{
	/// <summary>
	/// narrow down numbers of RaycastHits based on various criteria.
	/// </summary>
	/// <remarks>
	/// extension-methods, STATIC MEMBERS.
	/// </remarks>
	public static class RaycastHitExtensions
	{

	    /// <summary>
	    /// Sorts RaycastHit array by hit distance.
	    /// </summary>
	    /// <returns>The sorted RaycastHit array.</returns>
	    /// <param name="hits">RaycastHit array to sort.</param>
	    public static RaycastHit[] OrderByDistance( this RaycastHit[] hits ){

			// Each hit is wrapped because RaycastHit cannot be compared by Array.Sort.
			RaycastResult [] hitsWithDistance = new RaycastResult[hits.Length];

	        for( int i = 0; i < hits.Length; i++ )
	        {
				hitsWithDistance[i] = new RaycastResult( hits[i] );
	        }

			// Array.Sort is not stable, so hits at equal distance may come out in any order.
			System.Array.Sort( hitsWithDistance );

	        for( int i = 0; i < hitsWithDistance.Length; i++ )
	        {
	            // The passed array is overwritten in place and returned.
	            hits[i] = hitsWithDistance[i].RaycastHit;
	        }

	        return hits;
	    }

		/// <summary>
		/// Removes RaycastHits with a transparency at the specific point of a texture below a defined threshhold.
		/// </summary>
		/// <returns>RaycastHit results not transparent at the hit's textureCoord.</returns>
		/// <param name="hits">Hits.</param>
	    public static RaycastHit[] DiscardHitsWithTransparentHitarea( this RaycastHit[] hits ){
	    
			List<RaycastHit> results = new List<RaycastHit>();
		    
		    for (int i = 0; i < hits.Length;i++) {
		        
				bool addToResults = true;
				
				// special case check for hiddenitems; they are opaque even if alpha it transparent.
		        bool isHiddenItemQuickCheck = false;
				// Colliders whose parent has a HiddenItem skip the alpha test and are always kept.
				if ((hits[i].collider.transform.parent != null) && (hits[i].collider.transform.parent.GetComponent<HiddenItem>() != null)) {

					isHiddenItemQuickCheck = true;
		        }

				if (!isHiddenItemQuickCheck) {
						
						// textureCoord is only filled in for MeshCollider hits. Other colliders
						// give (0, 0).
						Vector2 textcoord = hits[i].textureCoord;

						Renderer renderer = hits[i].collider.renderer; 
						// Hits without a renderer are kept.
						if(renderer){
							// Check for <0 x texture coordinate and convert to texture coordinate equalient.
							if(renderer.material.mainTextureScale.x == -1)
								textcoord.x = 1 - textcoord.x;
							
						    // mainTexture must be a readable Texture2D, or the cast or GetPixel
						    // fails.
						    Texture2D tex = (Texture2D) renderer.material.mainTexture;
					        // For example, uv (0.25, 0.5) on a 256x128 texture gives pixel (64,
					        // 64).
					        textcoord.x *= tex.width;
					        textcoord.y *= tex.height;

							// Alpha of 0.5 or more keeps the hit.
							addToResults = tex.GetPixel((int)textcoord.x,(int)textcoord.y).a >= 0.5f;
						}
				}
				
				if(addToResults)
					results.Add(hits[i]); 
			}

				// Kept hits stay in their input order.
				RaycastHit[] hitsWithOpaqueCenter = new RaycastHit[results.Count];

			for (int i = 0; i < results.Count;i++) {
				
				hitsWithOpaqueCenter[i] = results[i];
		    }

			return hitsWithOpaqueCenter;
		}
	}

	/// <summary>
	/// RaycastHit comparision storage.
	/// </summary>
	public class RaycastResult: System.IComparable<RaycastResult>
	{

		/// <summary>
		/// Gets or sets the raycast hit.
		/// </summary>
		/// <value>The raycast hit.</value>
		public RaycastHit RaycastHit {get;set;}
		/// <summary>
		/// The distance is copied once, when the result is constructed.
		/// </summary>
		private float distance;

		/// <summary>
		/// Initializes a new instance of the <see cref="RaycastResult"/> class.
		/// </summary>
		/// <param name="hit">RaycastHit.</param>
		public RaycastResult(RaycastHit hit){

			this.distance = hit.distance;
			RaycastHit = hit;
			
		}

		/// <summary>
		/// Compares to.
		/// </summary>
		/// <returns>The to.</returns>
		/// <param name="other">Other.</param>
		public int CompareTo(RaycastResult other) {

			// The order is ascending, so nearer hits come first.
			return distance.CompareTo(other.distance);
		}
	}
}
