/*
 * Produces entrance tickets over time, capped at MaxTicket (2). ProgressTime counts
 * SpawnTicketRemainTime down while the player is below the cap and no ticket is active. At zero it
 * grants one ticket and restarts the interval. A subscription on UserTicket holds the timer at a
 * full interval whenever the cap is reached. Tapping the booth plays the gain effect, and the
 * currency is awarded when that effect finishes.
 */
using System.ComponentModel;
using Melsatra;
using UnityEngine;
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using LORVAFEN.Views;
using LORVAFEN.Windows;

namespace LORVAFEN.Controllers
{
	public class TicketController : Disposable, ITicketController, INotifyPropertyChanged
	{
		public TicketController(ITicketService ticketService, IUserDataService userDataService,
				ITapVisitorController tapVisitorController, IEffectManager effectManager,
				IMuseumUpgradeController museumUpgradeController)
		{
			this.TicketService = ticketService;
			this.UserDataService = userDataService;
			this.TapVisitorController = tapVisitorController;
			this.EffectManager = effectManager;
			this.MuseumUpgradeController = museumUpgradeController;
			// MaxTicket is set before the subscription and the OnTicketChanged call because
			// IsMaxTicket reads it.
			this.MaxTicket = 2;
			_isInit = true;
			
			AddDisposable(this.UserDataService.Subscribe(x => x.UserTicket, OnTicketChanged));
			// The cap rule is applied once to the loaded ticket count.
			OnTicketChanged();
		}

		#region Services

		private ITicketService TicketService { get; set; }
		private IUserDataService UserDataService { get; set; }

		#endregion
		
		#region Controllers

		private ITapVisitorController TapVisitorController { get; set; }
		private IEffectManager EffectManager { get; set; }
		private IMuseumUpgradeController MuseumUpgradeController { get; set; }
		
		#endregion
		
		#region Properties

		public bool TriggerSpawnTicket
		{
			get
			{
				return _TriggerSpawnTicket;
			}
			set
			{
				_TriggerSpawnTicket = value;
				this.RaisePropertyChanged(nameof(TriggerSpawnTicket), PropertyChanged);
			}
		}

		public float TicketRemainTime
		{
			get
			{
				return TicketService.SpawnTicketRemainTime;
			}
		}
		
		public TapEffectBase Effect { get; protected set; }
		public IMapVisitor TargetCharacter { get; protected set; }
		public int MaxTicket { get; protected set; }
		
		#endregion

		#region Triggers

		public event PropertyChangedEventHandler PropertyChanged;
		
		private bool _TriggerSpawnTicket;
		private bool _isInit;
		private float _lastSaveTime;
		private bool _hasActiveTicket;
		
		#endregion

		#region World Functions

		public void ProgressTime(float deltaTime)
		{
			if (!_isInit)
			{
				return;
			}

			// An active ticket pauses the countdown until the booth ticket is tapped.
			if (_hasActiveTicket)
			{
				return;
			}
			
			if (!IsMaxTicket())
			{
				// Example: 0.4 s remaining and a 0.5 s tick gives -0.1, so one ticket is granted,
				// the timer resets to TicketSpawnTime and the prefs are saved. A large deltaTime
				// still grants only one ticket per tick.
				TicketService.SpawnTicketRemainTime -= deltaTime;
				if (TicketService.SpawnTicketRemainTime <= 0)
				{
					UserDataService.GainCurrency(Currency.Ticket, 1);
					TicketService.SpawnTicketRemainTime = TicketService.TicketSpawnTime;

					Common.SavePrefs();
				}
			}
			
			if ((Time.time - _lastSaveTime) >= 1f)
			{
				_lastSaveTime = Time.time;
			}
		}
		
		#endregion

		public bool IsMaxTicket()
		{
			// Using >= means any count at or above MaxTicket is treated as full.
			return this.UserDataService.UserTicket >= MaxTicket;
		}
		
		private void SpawnTicket()
		{
			
			if (TargetCharacter != null)
			{
				// The active flag is raised only when a target visitor exists.
				_hasActiveTicket = true;
			}
		}

		/// <summary>
		/// Below the cap, this plays the click animation and a currency effect 50 units above the
		/// tap point. It clears the active flag so the countdown resumes, and restarts the full
		/// interval. At the cap nothing is granted.
		/// </summary>
		private void OnEntranceBoothTicketTapped(TapEffectBase effect)
		{
			if (!IsMaxTicket())
			{
				effect.PlayClickedAnimation();
				
				EffectManager.PlayGainCurrencyEffect(effect.transform.position + new Vector3(0, 50, 0),
					effect.TapContainer, OnGainCurrencyEffectFinished);

				_hasActiveTicket = false;

				TicketService.SpawnTicketRemainTime = TicketService.TicketSpawnTime;
				Common.SavePrefs();
			}
			else
			{
				Debug.Log("Failed to gain ticket, show popup here");
			}
		}
		
		private void OnGainCurrencyEffectFinished(TapContainer tapContainer)
		{
			// The reward is credited only when the effect completes. Only the "Ticket" reward type
			// pays out, with RewardValueMax as the amount.
			switch (tapContainer.RewardType)
			{
				case "Ticket":
					UserDataService.GainCurrency(Common.GetCurrencyByString(tapContainer.RewardType),
						tapContainer.RewardValueMax);
					break;
				default:
					Debug.LogError("Only ticket currency should be gained at entrance booth");
					break;
			}
		}

		/// <summary>
		/// The viewport point (0..1) is scaled by the canvas size and then shifted by the pivot.
		/// Example: viewport (0.5, 0.5) on an 800x600 canvas with pivot (0.5, 0.5) gives (0, 0).
		/// </summary>
		private Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
		{
			Vector2 canvasPosition = camera.WorldToViewportPoint(position);
			canvasPosition.x *= canvas.sizeDelta.x;
			canvasPosition.y *= canvas.sizeDelta.y;
			canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
			canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;
			return canvasPosition;
		}

		private void OnTicketChanged()
		{
			// At the cap the timer is held at a full interval, so after a ticket is spent the
			// countdown starts from the full interval.
			if (IsMaxTicket())
			{
				TicketService.SpawnTicketRemainTime = TicketService.TicketSpawnTime;
				PlayerPrefs.Save();
			}
		}
	}
}
