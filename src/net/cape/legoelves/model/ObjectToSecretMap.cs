using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Xml.Linq;
using System.Linq;
using System;

namespace net.cape.legoelves.model
{
	/**
	* Object To Secret Map
	* 
	* @version 1.0 
	*/
	public class ObjectToSecretMap
	{
		/// <summary>
		/// Every query below scans all "secret" elements of this parsed document.
		/// </summary>
		private XDocument _map;
		
		public ObjectToSecretMap()
		{
			// The XML is loaded from Resources once, when the map is built. It must exist as a
			// TextAsset at this path.
			TextAsset mapTextAsset = Resources.Load( "data/object_to_secret_map" ) as TextAsset;
			_map = XDocument.Parse( mapTextAsset.ToString() );
		}

		//--------------------------------------
		// PUBLIC METHODS
		//--------------------------------------	

		/**
		 * Returns a list with objectId's of secrets not yet found by character
		* @param characterName			Character name to check secrets unlock state for
		* @return A string list of objectId
		*/
		public List<string> SecretsNotFound( string characterName )
		{
			// Found items are read on every call, so the result follows the save data as it is at
			// call time.
			string[] itemsFound = Persistence.Instance().GetValues( Persistence.Keys.SPECIAL_ITEMS_FOUND );

			// Each secret element must carry a "character" attribute, because the filter reads it
			// on every element.
			IEnumerable<XElement> secretsByCharacter = _map.Descendants( "secret" ).Where( ( e ) => e.Attribute( "character" ).Value == characterName );
			
			List<string> ret = new List<string>();

			foreach ( XElement e in secretsByCharacter )
			{
				string objectId = e.Attribute( "objectId" ).Value;
				// An item counts as found only by an exact string match on objectId.
				if ( !itemsFound.Contains( objectId ) )
				{
					ret.Add( objectId );
				}
			}
			
			return ret;
		}

		/**
		* Returns the object unlock secret if available
		* @param objectId				Id of the object that a secret may be unlocked from
		* @return An {ObjectSecret} object or null if there are no secrets attached to the object
		*/
		public ObjectSecret UnlocksSecret( string objectId )
		{
			// The first secret with this objectId wins, whatever its character.
			XElement element = _map.Descendants( "secret" ).Where( ( e ) => e.Attribute( "objectId" ).Value == objectId ).FirstOrDefault();

			if ( element != null )
			{
				// secretindex must parse as an integer, or int.Parse throws.
				return new ObjectSecret(){
					Id = element.Attribute( "objectId" ).Value,
					CharacterName = element.Attribute( "character" ).Value,
					SecretIndex = int.Parse( element.Attribute( "secretindex" ).Value )
				};
			}
			return null;
		}

		/**
		* Returns the object unlock secret if available, otherwise null
		* @param objectId				Id of the object that a secret may be unlocked from
		* @param characterName 			Name of character to check for
		* @return An {ObjectSecret} object or null if there are no secrets attached to the object
		*/
		public ObjectSecret UnlocksSecret( string objectId, string characterName )
		{
			// Both objectId and character must match. The first such element wins.
			XElement element = _map.Descendants( "secret" ).Where( ( e ) => e.Attribute( "objectId" ).Value == objectId && e.Attribute( "character" ).Value == characterName ).FirstOrDefault();
			
			if ( element != null )
			{
				return new ObjectSecret(){
					Id = element.Attribute( "objectId" ).Value,
					CharacterName = element.Attribute( "character" ).Value,
					SecretIndex = int.Parse( element.Attribute( "secretindex" ).Value )
				};
			}
			return null;
		}

		/**
		* Returns all objectId's of secrets by character
		* @param characterName			Character name to get secrets for
		* @return A string list of objectId
		*/	
		public List<string> GetAllObjectIdsByCharacter( string characterName )
		{
			// Unlike SecretsNotFound, this includes secrets already found. A character with no
			// secrets gives an empty list.
			IEnumerable<XElement> secretsByCharacter = _map.Descendants( "secret" ).Where( ( e ) => e.Attribute( "character" ).Value == characterName );
			
			List<string> ret = new List<string>();

			foreach ( XElement e in secretsByCharacter )
			{
				ret.Add( e.Attribute( "objectId" ).Value );
				
			}

			return ret;
		}

	}


	/**
	* Object Secret
	* 
	* @version 1.0 
	*/
	public class ObjectSecret
	{
		/// <summary>
		/// Holds the objectId of the secret element it was built from.
		/// </summary>
		public string Id { get; set; }
		public string CharacterName { get; set; }
		public int SecretIndex { get; set; }
	}




}
