/*
 * Reads site flow from an XML resource of scene elements, whose document order sets the sequence.
 * LoadMap must run before any other method, because each one queries _map. Next and previous
 * lookups step to sibling elements, and the attribute getters look up a scene by its name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

namespace net.cape.legoelves.model {
	/**
	* Site map retriever
	*  
	* Retrieves site flow from an xml configuration resource.
	*
	* @version 1.0.0
	*/
	public class SiteMap : MonoBehaviour
	{
		//==================================
		// PRIVATE PROPERTIES
		//==================================
		private XDocument _map;
		
		
		//==================================
		// PUBLIC METHODS
		//==================================
		public void LoadMap( string path )
		{
			
			// The path is resolved under a Resources folder, and the asset must be a TextAsset.
			TextAsset mapTextAsset = Resources.Load( path ) as TextAsset;
			_map = XDocument.Parse( mapTextAsset.ToString() );
		}

		public List<string> GetSceneNames()
		{
			IEnumerable<XElement> levels = _map.Descendants( "scene" );
			List<string> ret = new List<string>();

			foreach ( XElement e in levels )
			{
				ret.Add( e.Attribute( "name" ).Value );
			}
			return ret;
		}

		public string GetNextSceneName( string currentSceneName )
		{
			// Any node after the scene that is not an element, or no node at all, gives null and
			// wraps around to the first scene. With scenes A, B and C, the next scene after C is
			// A. A name not in the map leaves FirstOrDefault null, and reading NextNode then
			// throws.
			XElement element = _map.Descendants( "scene" ).Where( ( x ) => x.Attribute( "name" ).Value == currentSceneName ).FirstOrDefault().NextNode as XElement;

			if ( element == null )
			{
				element = _map.Descendants( "scene" ).FirstOrDefault();
			}

			return element.Attribute( "name" ).Value;
		}

		public string GetPreviousSceneName( string currentSceneName )
		{
			// There is no wraparound here, so the first scene returns null.
			XElement element = _map.Descendants( "scene" ).Where( ( x ) => x.Attribute( "name" ).Value == currentSceneName ).FirstOrDefault().PreviousNode as XElement;
			if ( element == null )
			{
				return null;
			}

			return element.Attribute( "name" ).Value;
		}

		public string GetAnalyticsAlias( string sceneName )
		{
			return GetElementBySceneName( sceneName ).Attribute( "analyticsAlias" ).Value;
		}

		public bool HasOptionsMenu( string sceneName )
		{
			// The comparison is exact, so a value of "True" reads as false.
			return GetElementBySceneName( sceneName ).Attribute( "hasOptionsMenu" ).Value == "true";
		}

		private XElement GetElementBySceneName( string sceneName )
		{
			return _map.Descendants( "scene" ).Where( ( x ) => x.Attribute( "name" ).Value == sceneName ).FirstOrDefault();
		}
			
	}
}
