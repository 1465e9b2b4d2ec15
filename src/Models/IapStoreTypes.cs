/*
 * Groups string constants for store purchase types, product types, product flags and frame styles.
 * BundleDetail is an ordered collection of IapStoreBundle entries: a bundle product fills it with
 * AddStoreProductBundle and reads it back by position.
 */
using System.Collections.Generic;
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class PurchaseTypeStr
	{
		public const string IAP = "IAP";

		public const string Gem = "Gem";
	}

	public class ProductTypeStr
	{
		public const string Coin = "Coin";

		public const string Gem = "Gem";

		public const string Bundle = "Bundle";

		public const string Present = "Present";

		public const string Caretaker = "Caretaker";
	}

	public class ProductFlagType
	{
        public const string Popular = "Popular";

        public const string BestValue = "BestValue";
	}

	public class ProductFrameStyle
	{
		public const string Purple = "Purple";

		public const string Blue = "Blue";

		public const string Orange = "Orange";
	}

	public class BundleDetail
	{
		private List<IapStoreBundle> _bundleDetailList;

        /// <summary>
        /// Creates the list on first access, so every member can use it without a null check and an
        /// unused BundleDetail allocates nothing.
        /// </summary>
        private List<IapStoreBundle> BundleDetailList
		{
			get
			{
				if( this._bundleDetailList == null )
				{
                    this._bundleDetailList = new List<IapStoreBundle>();
				}

				return this._bundleDetailList;
			}
		}

		public BundleDetail()
		{
		}

		public void AddStoreProductBundle( IapStoreBundle spb )
		{
            this.BundleDetailList.Add(spb);
		}

		/// <summary>
		/// Returns null instead of throwing when index is at or past the end; with three bundles
		/// added, index 2 gives the third and index 3 gives null.
		/// </summary>
		public IapStoreBundle GetStoreProductBundle( int index )
		{
			if( this.BundleDetailList.Count > index )
			{
				return this.BundleDetailList[index];
			}

			return null;
		}
			
		public int StoreProductBundleCount
		{
			get
			{
				return this.BundleDetailList.Count;
			}
		}


	}
}
