/*
 * Keeps track of which owned artifact and which caretaker sit in each map exhibit, and persists
 * those choices through the artifact and caretaker services by saving the loaded models. Two
 * in-memory dictionaries, built once from the stored map artifact list in the constructor and
 * patched by each set and unset method, answer the caretaker lookups without reloading. Changes go
 * out through the trigger properties, which fire PropertyChanged, and through calls into the map
 * and map action controllers. A second controller raises an exhibited artifact's level and reports
 * the exhibit that changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using LORVAFEN.Models;
using ModestTree;

using Melsatra.Data;
using Melsatra.Services;

namespace LORVAFEN.Controllers
{
  public class ArtifactController : Disposable, IArtifactController, INotifyPropertyChanged
  {
    private LORVAFEN.Models.IUserArtifact _triggerGainArtifact;

    private LORVAFEN.Controllers.IMapController MapController { get; set; }
    private LORVAFEN.Service.IArtifactService ArtifactService { get; set; }
    private LORVAFEN.Service.IUserDataService UserDataService { get; set; }
    private LORVAFEN.Controllers.IMuseumUpgradeController MuseumUpgradeController { get; set; }
		private LORVAFEN.Controllers.ICaretakerController CaretakerController { get; set; }
		private LORVAFEN.Service.ICaretakerService CaretakerService { get; set; }
		private LORVAFEN.Controllers.IMapActionController MapActionController { get; set; }

    /// <summary>
    /// Every assignment passes the property name and handler to RaisePropertyChanged with no
    /// comparison against the old value, so assigning the same object again still notifies
    /// listeners. The other trigger properties work the same way.
    /// </summary>
    public LORVAFEN.Models.IUserArtifact TriggerGainArtifact
    {
      get { return _triggerGainArtifact; }
      set
      {
        _triggerGainArtifact = value;
        this.RaisePropertyChanged("TriggerGainArtifact", PropertyChanged);
      }
    }
		/// <summary>
		/// Artifact id to the caretaker id of the exhibit showing it; entries can hold 0 when the
		/// exhibit has no caretaker. Created lazily on first access.
		/// </summary>
		Dictionary<int, int> _artifactEquippedCaretakerDict;
		public Dictionary<int, int> ArtifactEquippedCaretakerDict
		{
			get
			{
				if (_artifactEquippedCaretakerDict == null)
				{
					_artifactEquippedCaretakerDict = new Dictionary<int, int>();
				}
				return _artifactEquippedCaretakerDict;
			}
		}

		/// <summary>
		/// Caretaker id to the exhibit that holds it: the exhibit index when filled by the
		/// constructor, the exhibitId argument when filled by SetCaretakerSlot.
		/// </summary>
		Dictionary<int, int> _EquippedCaretakerDict;
		public Dictionary<int, int> EquippedCaretakerDict
		{
			get
			{
				if (_EquippedCaretakerDict == null)
				{
					_EquippedCaretakerDict = new Dictionary<int, int>();
				}
				return _EquippedCaretakerDict;
			}
		}

    /// <summary>
    /// Entries with an artifact id or caretaker id of 0 or less are skipped. Add is used, so if two
    /// stored exhibits share an artifact id or a caretaker id, construction throws
    /// ArgumentException.
    /// </summary>
    public ArtifactController(IMapController mapController,
      LORVAFEN.Service.IArtifactService artifactService,
      LORVAFEN.Service.IUserDataService userDataService,
      LORVAFEN.Controllers.IMuseumUpgradeController museumUpgradeController,
			LORVAFEN.Controllers.ICaretakerController caretakerController,
			LORVAFEN.Service.ICaretakerService caretakerService,
			LORVAFEN.Controllers.IMapActionController mapActionController)
    {
      this.MapController = mapController;
      this.ArtifactService = artifactService;
      this.UserDataService = userDataService;
      this.MuseumUpgradeController = museumUpgradeController;
			this.CaretakerController = caretakerController;
			this.CaretakerService = caretakerService;
			this.MapActionController = mapActionController;

			this.ArtifactEquippedCaretakerDict.Clear();
			this.EquippedCaretakerDict.Clear();
			List<LORVAFEN.Models.UserMapArtifact> list = this.ArtifactService.GetUserMapArtifactList();
			foreach (LORVAFEN.Models.UserMapArtifact mapArtifact in list)
			{
				if (mapArtifact.ArtifactId > 0)
				{
					this.ArtifactEquippedCaretakerDict.Add(mapArtifact.ArtifactId, mapArtifact.CaretakerId);
				}
				if (mapArtifact.CaretakerId > 0)
				{
					this.EquippedCaretakerDict.Add(mapArtifact.CaretakerId, mapArtifact.ExhibitIndex);
				}
			}
    }

    public event PropertyChangedEventHandler PropertyChanged;

    LORVAFEN.Models.IUserMapArtifact _TriggerMapArtifactChanged;
    public LORVAFEN.Models.IUserMapArtifact TriggerMapArtifactChanged
    {
      get { return _TriggerMapArtifactChanged; }
      set
      {
        _TriggerMapArtifactChanged = value;
        this.RaisePropertyChanged("TriggerMapArtifactChanged", PropertyChanged);
      }
    }

		LORVAFEN.Models.IUserMapArtifact _triggerMapArtifactCaretakerChanged;
		public LORVAFEN.Models.IUserMapArtifact TriggerMapArtifactCaretakerChanged
		{
			get { return _triggerMapArtifactCaretakerChanged; }
			set
			{
				_triggerMapArtifactCaretakerChanged = value;
				this.RaisePropertyChanged("TriggerMapArtifactCaretakerChanged", PropertyChanged);
			}
		}

    public List<IUserArtifact> GetUserArtifactList()
    {
      return ArtifactService.GetUserArtifactList().Cast<IUserArtifact>().ToList();
    }
    public List<IUserMapArtifact> GetUserMapArtifactList()
    {
      return this.ArtifactService.GetUserMapArtifactList().Cast<IUserMapArtifact>().ToList();
    }
    /// <summary>
    /// Replaces what an exhibit shows; an artifactId of 0 empties it. The exhibit must exist,
    /// because its result is dereferenced without a check. A positive artifactId whose user
    /// artifact is null throws when the cooldown is read.
    /// </summary>
    public void SetArtifact(int exhibitId, int artifactId)
    {
      UserMapArtifact userMapArtifact = this.ArtifactService.GetUserMapArtifact(exhibitId);
      UserArtifact userArtifact = this.ArtifactService.GetUserArtifact(artifactId);

      //unset existing artifact
      if (userMapArtifact.UserArtifact != null)
      {
        userMapArtifact.UserArtifact.State = "Idle";
        userMapArtifact.UserArtifact.Save();

				// Dropping the old id makes GetEquippedCaretaker return 0 for the artifact that
				// was taken down.
				if (this.ArtifactEquippedCaretakerDict.ContainsKey(userMapArtifact.ArtifactId))
				{
					this.ArtifactEquippedCaretakerDict.Remove(userMapArtifact.ArtifactId);
				}
      }

      userMapArtifact.UserArtifact = userArtifact;
      userMapArtifact.ArtifactId = artifactId;
      // Example: SetArtifact(2, 0) from UnsetArtifact leaves the cooldown at 0. A real artifact
      // starts its full TapCooldownTime.
      if (userMapArtifact.ArtifactId > 0)
			{
        userMapArtifact.TapCooldownRemainTime = userArtifact.Artifact.TapCooldownTime;
      }
			else
			{
				userMapArtifact.TapCooldownRemainTime = 0;
			}
      userMapArtifact.Save();

      if (userArtifact != null)
      {
        userArtifact.State = "Display";
        userArtifact.Save();
        if (userArtifact.IsNew)
        {
          SetArtifactSeen(artifactId);
        }

				// The indexer overwrites instead of throwing, and it carries the exhibit's current
				// caretaker over to the newly placed artifact.
				this.ArtifactEquippedCaretakerDict[userMapArtifact.ArtifactId] = userMapArtifact.CaretakerId;
      }

      MapController.SetArtifact(userMapArtifact);  //apply to map

      TriggerMapArtifactChanged = userMapArtifact;
    }

    public IUserArtifact GetUserArtifact(int artifactId)
    {
      return this.ArtifactService.GetUserArtifact(artifactId);
    }

    /// <summary>
    /// An unknown id changes nothing and raises no notification. For a collection piece
    /// (ParentArtifactId &gt; 0), the piece's IsNew flag is cleared and the parent takes the
    /// ownership, flags and price. Example: pieces bought for 100 and then 250 raise the parent's
    /// PurchasePrice by 350 in total.
    /// </summary>
    public void GainArtifact(int artifactId, string obtainMethod = "None", long purchasePrice = 0)
    {
      UserArtifact userArtifact = this.ArtifactService.GetUserArtifact(artifactId);
      if (userArtifact != null)
      {
        userArtifact.IsOwned = true;
        userArtifact.IsDiscovered = true;
        userArtifact.PurchasePrice = purchasePrice;
        userArtifact.ObtainMethod = obtainMethod;
        if (userArtifact.ParentArtifactId > 0)
        {
          userArtifact.IsNew = false;
        }
        userArtifact.Save();
        // The trigger fires before the parent is updated, so listeners at that moment still see
        // the parent's earlier saved state.
        TriggerGainArtifact = userArtifact;
      }

      //if it's a collection item, update the parent artifact also
      if (userArtifact != null && userArtifact.ParentArtifactId > 0)
      {
        UserArtifact parentArtifact = this.ArtifactService.GetUserArtifact(userArtifact.ParentArtifactId);
        if (parentArtifact != null)
        {
          parentArtifact.IsOwned = true;
          parentArtifact.IsDiscovered = true;
          parentArtifact.PurchasePrice += purchasePrice;
          parentArtifact.ObtainMethod = obtainMethod;
          parentArtifact.IsNew = true; //set true to trigger animation
          parentArtifact.Save();
        }
      }
    }

    /// <summary>
    /// The two sines together stay within -2 to 2, so the result swings around c by at most 2m. The
    /// cast truncates toward zero. Example: c=1000, m=100, and x*t = y*t = π/2 give 1000 + 200 =
    /// 1200. With t=0 it gives c.
    /// </summary>
    public long CalculateArtifactPrice(float t, long c, double x, double y, double m)
		{
      return c + (long)(m * (System.Math.Sin(x * t) + System.Math.Sin(y * t)));
    }

    /// <summary>
    /// Only owned artifacts are affected. A displayed one is taken off its exhibit first.
    /// IsDiscovered and IsNew are left as they are.
    /// </summary>
    public void LoseArtifact(int artifactId)
    {
      UserArtifact userArtifact = this.ArtifactService.GetUserArtifact(artifactId);
      if (userArtifact != null && userArtifact.IsOwned)
      {
        if (userArtifact.State == "Display")
        {
          UnsetArtifact(artifactId);
        }
        userArtifact.IsOwned = false;
        userArtifact.PurchasePrice = 0;
        userArtifact.ObtainMethod = "None";
        userArtifact.Save();
      }
    }

    /// <summary>
    /// Searches every stored exhibit, with no layout filter, and clears only the first match.
    /// TriggerMapArtifactChanged fires twice: inside SetArtifact with the object it loaded, then
    /// here with the list entry.
    /// </summary>
    public void UnsetArtifact(int artifactId)
    {
      if (artifactId > 0)
      {
        List<UserMapArtifact> list = this.ArtifactService.GetUserMapArtifactList();
        foreach (UserMapArtifact mapArtifact in list)
        {
          if (mapArtifact.ArtifactId == artifactId)
          {
            SetArtifact(mapArtifact.ExhibitIndex, 0);
            TriggerMapArtifactChanged = mapArtifact;
            break;
          }
        }
      }
    }

    public void SetArtifactSeen(int artifactId)
    {
      UserArtifact userArtifact = this.ArtifactService.GetUserArtifact(artifactId);
      if (userArtifact != null)
      {
        userArtifact.IsNew = false;
        userArtifact.Save();
      }
    }

    /// <summary>
    /// Unlike UnsetArtifact, this counts a match only in the layout that is current at the time of
    /// the call.
    /// </summary>
    public bool IsArtifactDisplayed(int artifactId)
    {
      return ArtifactService.GetUserMapArtifactList().Any(x => x.ArtifactId == artifactId && x.LayoutId == UserDataService.CurrentLayoutId);
    }

    public Artifact GetArtifact(int artifactId)
    {
      return this.ArtifactService.GetArtifact(artifactId);
    }

    /// <summary>
    /// This count is the input to GetArtifactCostFactor below.
    /// </summary>
    public int GetUserOwnedArtifactCount()
    {
      List<UserArtifact> list = ArtifactService.GetUserArtifactList();
      return list.Count(x => x.IsOwned == true);
    }

    /// <summary>
    /// Filters on the catalogue Artifact's ParentArtifactId to list the pieces of one collection.
    /// </summary>
    public List<UserArtifact> GetArtifactCollectionList(int artifactId)
    {
      return ArtifactService.GetUserArtifactList().Where(x => x.Artifact.ParentArtifactId == artifactId).ToList();
    }

    public string GetArtifactTip(int artifactId)
    {
      return this.ArtifactService.GetArtifactTip(artifactId);
    }

    public long GetArtifactCostFactor()
    {
      return this.ArtifactService.GetArtifactCostFactor(GetUserOwnedArtifactCount());
    }

    public IUserMapArtifact GetUserMapArtifact(int exhibitId)
    {
      return this.ArtifactService.GetUserMapArtifact(exhibitId);
    }

    public ArtifactPricing GetArtifactPricing(int artifactPricingId)
    {
      return this.ArtifactService.GetArtifactPricing(artifactPricingId);
    }

    public ArtifactPricing GetDynamicArtifactPricing(int artifactCount)
    {
      return this.ArtifactService.GetDynamicArtifactPricing(artifactCount);
    }

		/// <summary>
		/// Returns 0 both for an artifact that was never recorded and for one recorded without a
		/// caretaker.
		/// </summary>
		public int GetEquippedCaretaker(int artifactId)
		{
			if (this.ArtifactEquippedCaretakerDict.ContainsKey(artifactId))
			{
				return this.ArtifactEquippedCaretakerDict[artifactId];
			}
			return 0;
		}

		/// <summary>
		/// The slot is cleared first without a notification, so a single
		/// TriggerMapArtifactCaretakerChanged fires at the end. The caretaker id is saved on the
		/// exhibit before the caretaker is loaded and marked Equipped. For a positive id,
		/// GetUserCaretaker must return non-null.
		/// </summary>
		public void SetCaretakerSlot(int exhibitId, int caretakerId)
		{
			UserMapArtifact artifact = this.ArtifactService.GetUserMapArtifact(exhibitId);
			if (artifact != null)
			{
				this.UnsetCaretakerSlot(exhibitId, false);
				if (caretakerId > 0)
				{
					//assign new caretaker
					artifact.CaretakerId = caretakerId;
					artifact.Save();
					artifact.UserCaretaker = this.CaretakerService.GetUserCaretaker(caretakerId);
					artifact.UserCaretaker.State = "Equipped";
					artifact.UserCaretaker.Save();

					//set seen
					this.CaretakerController.SetCaretakerSeen(caretakerId);

					//active caretaker & map
					this.CaretakerController.TriggerEquipCaretaker = artifact.UserCaretaker;
					this.MapActionController.LoadMapCaretaker(artifact.ExhibitIndex, caretakerId);
				}

				// Indexers are used because the slot was just cleared, and they overwrite any
				// leftover entry instead of throwing.
				this.ArtifactEquippedCaretakerDict[artifact.ArtifactId] = caretakerId;
				this.EquippedCaretakerDict[caretakerId] = exhibitId;
				this.TriggerMapArtifactCaretakerChanged = artifact;
			}
			else
			{
				UnityEngine.Debug.LogError(string.Format("Caretaker slot not found: {0}", exhibitId));
			}
		}

    /// <summary>
    /// An exhibit that isn't found is ignored. Otherwise the caretaker goes back to Idle, the
    /// exhibit's caretaker becomes 0, and both dictionaries lose their entries, so
    /// IsCaretakerEquipped and GetEquippedCaretaker report nothing for it. The map unload runs even
    /// when triggerChange is false.
    /// </summary>
    public void UnsetCaretakerSlot(int exhibitId, bool triggerChange = true)
		{
			UserMapArtifact userMapArtifact = this.ArtifactService.GetUserMapArtifact(exhibitId);
			if (userMapArtifact != null)
			{
				UserCaretaker userCaretaker = this.CaretakerService.GetUserCaretaker(userMapArtifact.CaretakerId);
				if (userCaretaker != null)
				{
					userCaretaker.State = "Idle";
					userCaretaker.Save();
					// Dictionary.Remove returns false for a missing key and does not throw.
					this.EquippedCaretakerDict.Remove(userMapArtifact.CaretakerId);
				}
				userMapArtifact.CaretakerId = 0;
				userMapArtifact.Save();
				userMapArtifact.UserCaretaker = null;
				if (this.ArtifactEquippedCaretakerDict.ContainsKey(userMapArtifact.ArtifactId))
				{
					this.ArtifactEquippedCaretakerDict.Remove(userMapArtifact.ArtifactId);
				}
				if (triggerChange)
				{
					this.TriggerMapArtifactCaretakerChanged = userMapArtifact;
				}
				this.MapActionController.UnloadMapCaretaker(exhibitId);
			}
		}

		/// <summary>
		/// Reads only the in-memory dictionary, not the stored caretaker state.
		/// </summary>
		public bool IsCaretakerEquipped(int caretakerId)
		{
			return this.EquippedCaretakerDict.ContainsKey(caretakerId);
		}
  }


  /// <summary>
  /// Raises the level of the artifact shown in an exhibit and announces that exhibit through an int
  /// trigger.
  /// </summary>
  public class ArtifactUpgradeController : IArtifactUpgradeController, INotifyPropertyChanged
  {
    public ArtifactUpgradeController(LORVAFEN.Service.IUserDataService userDataService,
      LORVAFEN.Service.IArtifactService artifactService,
      LORVAFEN.Service.IArtifactUpgradeService artifactUpgradeService)
    {
      this.UserDataService = userDataService;
      this.ArtifactService = artifactService;
      this.ArtifactUpgradeService = artifactUpgradeService;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private LORVAFEN.Service.IUserDataService UserDataService { get; set; }
    private LORVAFEN.Service.IArtifactService ArtifactService { get; set; }
    private LORVAFEN.Service.IArtifactUpgradeService ArtifactUpgradeService { get; set; }


    int _TriggerMapArtifactUpgraded;
    public int TriggerMapArtifactUpgraded
    {
      get { return _TriggerMapArtifactUpgraded; }
      set
      {
        _TriggerMapArtifactUpgraded = value;
        this.RaisePropertyChanged("TriggerMapArtifactUpgraded", PropertyChanged);
      }
    }

    /// <summary>
    /// Nothing happens when the exhibit or artifact is missing, or when NextLevelData is null.
    /// Example: an artifact at level 3 goes to 4, takes the old NextLevelData as LevelData, and
    /// loads level-5 data as its NextLevelData. When no level-5 data comes back, later calls stop
    /// upgrading.
    /// </summary>
    public void Upgrade(int exhibitId)
    {
      UserMapArtifact userMapArtifact = this.ArtifactService.GetUserMapArtifact(exhibitId);
      if (userMapArtifact != null)
      {
        UserArtifact userArtifact = this.ArtifactService.GetUserArtifact(userMapArtifact.ArtifactId);
        if (userArtifact != null && userArtifact.NextLevelData != null)
        {
          //upgrade UserArtifact
          userArtifact.UserLevel++;
          // The save follows the level increment but comes before LevelData and NextLevelData are
          // swapped.
          userArtifact.Save();
          userArtifact.LevelData = userArtifact.NextLevelData;
          userArtifact.NextLevelData = ArtifactUpgradeService.GetArtifactLevel(userArtifact.UserLevel + 1);

          // Assigning the same exhibit id twice still notifies, since the setter doesn't compare
          // values.
          TriggerMapArtifactUpgraded = exhibitId;
        }
      }
    }

    public LORVAFEN.Models.ArtifactPayoutMultiplier GetPayoutMultiplier(int ar)
    {
      return this.ArtifactUpgradeService.GetPayoutMultiplier(ar);
    }

  }


}
