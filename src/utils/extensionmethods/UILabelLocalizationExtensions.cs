using UnityEngine;
using net.cape.legoelves.model;

namespace utils.extensionmethods
{
	public static class UILabelLocalizationExtensions 
	{	
		/// <summary>
		/// The label must have a UILocalize component, or the key assignment throws.
		/// </summary>
		public static UILabel UpdateTextAndKey( this UILabel label, string localizationKey ) {
			 
			label.text =  Localization.Get( localizationKey );
				
			// must update key to make label localization state clean on calling localization language - otherwise no true update af text.
			label.GetComponent<UILocalize>().key = localizationKey;
			
			// The label is returned for chaining.
			return label;
		}
	}
}
