/*
 * Wraps the Facebook Unity SDK and a backend HTTP service for a Unity game: SDK start-up, login,
 * link sharing, friend invites, purchase logging, cloud saves and leaderboards. Init and Login
 * each keep one pending callback, which the SDK's callback fires once. A successful login then
 * fetches the user's profile and runs the invite bookkeeping. Sent invites are kept in PlayerPrefs
 * as "requestId_recipientId" entries, and CheckInviteSuccess turns those the Graph API stops
 * returning into accepted recipient ids. Save, load, score and rank calls POST a JSON body whose
 * only "data" field holds a second, already serialized JSON object, and they send the game code
 * and platform that Init sets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections;
using BestHTTP;
using Facebook.MiniJSON;
using System.Text;

namespace Melsatra.SocialPlatformService {
	public class FacebookService : MonoBehaviour, IFacebookService, ISocialPlatformService {
		/// <summary>
		/// One leaderboard row, filled by GetRank from each item of the response's "top" or
		/// "current" list.
		/// </summary>
		public class FBRankInfo {
			public string Name;
			public long Score;
			public int Rank;
			public string ProfileUrl;
		}

		/// <summary>
		/// Endpoint suffix used instead of Version while IsDev is true.
		/// </summary>
		private const string Develop = "dev";
		private const string FBApiLink = @"https://api.backend.example/fbFunction";
		/// <summary>
		/// Suffix for the backend endpoints when IsDev is false. It is read only the first time
		/// each path property is built.
		/// </summary>
		public string Version = "1_0_0";
		/// <summary>
		/// Besides choosing the endpoint suffix, IsDev appends "_dev" to the game code in Init,
		/// drops the "app_non_users" filter from invites and turns on extra logging.
		/// </summary>
		public bool IsDev = true;

		/// <summary>
		/// Built on first read and cached, so changing IsDev or Version later has no effect on it.
		/// With IsDev false and Version "1_0_0", the path ends in "/fbSave_1_0_0".
		/// </summary>
		private string FbSavePath {
			get {
				if (_fbSavePath == null) {
					if (IsDev) {
						_fbSavePath = string.Format("{0}/fbSave_{1}", FBApiLink, Develop);
					} else {
						_fbSavePath = string.Format("{0}/fbSave_{1}", FBApiLink, Version);
					}
				}
				return _fbSavePath;
			}
		}

		/// <summary>
		/// Same lazy, cached scheme as FbSavePath, for the load-save endpoint.
		/// </summary>
		private string FbGetSavePath {
			get {
				if (_fbGetSavePath == null) {
					if (IsDev) {
						_fbGetSavePath = string.Format("{0}/fbGetSave_{1}", FBApiLink, Develop);
					} else {
						_fbGetSavePath = string.Format("{0}/fbGetSave_{1}", FBApiLink, Version);
					}
				}
				return _fbGetSavePath;
			}
		}

		/// <summary>
		/// Cached like the other paths. The conditional picks "dev" or Version exactly as the
		/// if/else in FbSavePath does.
		/// </summary>
		private string FbSubmitScorePath {
			get {
				if (_fbSubmitScorePath == null) {
					_fbSubmitScorePath = string.Format("{0}/fbSubmitScore_{1}", FBApiLink, IsDev ? Develop : Version);
				}
				return _fbSubmitScorePath;
			}
		}

		/// <summary>
		/// Cached endpoint for leaderboard queries; GetRank is the only reader.
		/// </summary>
		private string FbGetRankPath {
			get {
				if (_fbGetRankPath == null) {
					_fbGetRankPath = string.Format("{0}/fbGetRank_{1}", FBApiLink, IsDev ? Develop : Version);
				}
				return _fbGetRankPath;
			}
		}

		private string _fbSavePath = null;
		private string _fbGetSavePath = null;
		private string _fbSubmitScorePath = null;
		private string _fbGetRankPath = null;

		/// <summary>
		/// Empty until Init sets it, and sent as "platform" in every backend request.
		/// </summary>
		private string _platform = string.Empty;
		/// <summary>
		/// Set by Init. Backend calls made before Init send a null game code.
		/// </summary>
		private string _gameCode;

		private string _fbId = string.Empty;
		/// <summary>
		/// Default picture sent with submitted scores until GetUserInfoFromFB replaces it with the
		/// user's own picture URL.
		/// </summary>
		private string _profileUrl = @"https://scontent.xx.fbcdn.net/v/t1.0-1/c15.0.50.50/p50x50/10354686_10150004552801856_220367501106153455_n.jpg?oh=3f6c91428fc256182541f697d6bb84d3&oe=5B3B0A2F";

		/// <summary>
		/// Callback waiting for FB.Init to finish; InitCallback consumes it once.
		/// </summary>
		private System.Action<bool> _initCB;

		/// <summary>
		/// The game code gets a "_dev" suffix in dev mode, so "abc" becomes "abc_dev". If the SDK
		/// is already initialized, FB.Init is not called again and success is reported
		/// synchronously; otherwise the callback waits for InitCallback.
		/// </summary>
		public void Init(string gameCode, Action<bool> cb) {
			_gameCode = gameCode;
			if (IsDev) {
				this._gameCode = string.Format("{0}_dev", this._gameCode);
			}

			this._platform = "android";

			// Drops any callback left by an earlier call, so a stale callback cannot fire after
			// the synchronous branch below.
			_initCB = null;
			if (!FB.IsInitialized) {
				_initCB = cb;
				FB.Init(this.InitCallback, this.OnHideUnity);
			} else {
				FB.ActivateApp();
				if (cb != null) {
					cb(true);
				}
			}
		}

		/// <summary>
		/// Reports FB.IsInitialized to the pending Init callback and logs when it is false. The
		/// field is cleared before the call, so an Init issued from inside the callback can store
		/// its own callback without it being wiped.
		/// </summary>
		private void InitCallback() {
			if (FB.IsInitialized) {
				// Signal an app activation App Event
				FB.ActivateApp();
			}

			if (_initCB != null) {
				System.Action<bool> currentCB = _initCB;
				_initCB = null;
				currentCB(FB.IsInitialized);
				if (!FB.IsInitialized) {
					Debug.Log("FB can't init");
				}
			}
		}

		/// <summary>
		/// Handler passed to FB.Init for the SDK hiding Unity. It only logs and does not pause the
		/// game or use isGameShown.
		/// </summary>
		private void OnHideUnity(bool isGameShown) {
			Debug.Log("fuck you 8");
		}

		#region InviteFriends
		/// <summary>
		/// PlayerPrefs keys; each value is a comma-joined list of ids.
		/// </summary>
		public const string AcceptedKey = "fbAcceptedKey";
		public const string RequestKey = "fbRequestKey";
		/// <summary>
		/// Null means not yet loaded; AcceptInviteIdSet fills it from PlayerPrefs on first use.
		/// </summary>
		private HashSet<string> _acceptInviteIdSet = null;
		private HashSet<string> _requestIdSet = null;

		/// <summary>
		/// Loaded lazily from PlayerPrefs. A stored "11,22" gives {"11","22"}, and a missing or
		/// empty value gives an empty set.
		/// </summary>
		private HashSet<string> AcceptInviteIdSet {
			get {
				if (_acceptInviteIdSet == null) {
					_acceptInviteIdSet = new HashSet<string>();
					string str = PlayerPrefs.GetString(AcceptedKey);
					if (!string.IsNullOrEmpty(str)) {
						string[] ids = str.Split(',');
						foreach (var item in ids) {
							_acceptInviteIdSet.Add(item);
						}
					}
				}
				return _acceptInviteIdSet;
			}
		}

		/// <summary>
		/// Holds "requestId_recipientId" entries for invites sent and not yet seen as accepted,
		/// loaded the same way as AcceptInviteIdSet.
		/// </summary>
		private HashSet<string> RequestIdSet {
			get {
				if (_requestIdSet == null) {
					_requestIdSet = new HashSet<string>();
					string str = PlayerPrefs.GetString(RequestKey);
					if (!string.IsNullOrEmpty(str)) {
						string[] ids = str.Split(',');
						foreach (var item in ids) {
							_requestIdSet.Add(item);
						}
					}
				}
				return _requestIdSet;
			}
		}

		/// <summary>
		/// Joins the ids with commas in HashSet enumeration order, so {"a","b"} gives "a,b". An
		/// empty set gives an empty string, which loads back as an empty set.
		/// </summary>
		private string GetIdsString(HashSet<string> set) {
			string result = string.Empty;
			int index = 0;
			foreach (var item in set) {
				if (index == 0) {
					result = item;
				} else {
					result = result + "," + item;
				}
				index++;
			}
			Debug.Log("GetIdsString:" + result);
			return result;
		}

		private void SaveAcceptIds() {
			PlayerPrefs.SetString(AcceptedKey, GetIdsString(AcceptInviteIdSet));
		}

		private void SaveRequestIds() {
			PlayerPrefs.SetString(RequestKey, GetIdsString(RequestIdSet));
		}

		/// <summary>
		/// Opens the app-request dialog with at most 50 recipients, limited to people who do not
		/// use the app when not in dev mode. The callback gets false when not logged in or when the
		/// dialog is cancelled, and true otherwise, even when the result has no "to" or "request"
		/// key.
		/// </summary>
		public void InviteFriend(string title, string message, Action<bool> cb = null) {
			if (IsLoggedIn) {
				var options = new List<object>();
				if (!IsDev) {
					options.Add("app_non_users");
				}
				FB.AppRequest(message, null, options, null, 50, string.Empty, title, delegate (IAppRequestResult result) {
					Debug.Log(result.RawResult);
					if (cb != null) {
						if (result.Cancelled) {
							cb(false);
						} else {
							// "to" is a comma list of recipient ids. Request "900" sent to "1,2"
							// stores "900_1" and "900_2", and PlayerPrefs is written only if the
							// set grew.
							if (result.ResultDictionary.ContainsKey("to") && result.ResultDictionary.ContainsKey("request")) {
								string requestId = result.ResultDictionary["request"].ToString();
								string[] acceptedPersonIds = result.ResultDictionary["to"].ToString().Split(',');
								int count = RequestIdSet.Count;
								foreach (var item in acceptedPersonIds) {
									string id = string.Format("{0}_{1}", requestId, item.ToString());
									if (!RequestIdSet.Contains(id)) {
										RequestIdSet.Add(id);
									}
								}
							    if (count != RequestIdSet.Count) {
									SaveRequestIds();
								}
							}

							cb(true);
						}
					}
				});
			} else if (cb != null) {
				cb(false);
			}
		}

		/// <summary>
		/// Number of distinct recipient ids that CheckInviteSuccess has recorded as accepted.
		/// </summary>
		public int AcceptedInviteCount {
			get {
				return AcceptInviteIdSet.Count;
			}
		}

		/// <summary>
		/// Empties both sets and writes the empty lists back to PlayerPrefs.
		/// </summary>
		public void ResetInviteData() {
			RequestIdSet.Clear();
			AcceptInviteIdSet.Clear();
			SaveRequestIds();
			SaveAcceptIds();
		}

		/// <summary>
		/// Reads the app requests this user has received, keeps those from this app addressed to
		/// FbId and deletes them with one batched Graph DELETE on "/?ids=a,b". The delete result is
		/// only logged, and nothing is reported to a caller.
		/// </summary>
		private void AcceptInviteByOther() {
			if (IsLoggedIn) {
				FB.API("/me/apprequests", HttpMethod.GET, (IGraphResult response) => {
					if (IsDev) {
						Debug.Log(response.RawResult);
					}
					if (string.IsNullOrEmpty(response.Error) && response.ResultDictionary.ContainsKey("data")) {
						List<string> idList = new List<string>();
						List<object> dataList = response.ResultDictionary["data"] as List<object>;
						if (dataList.Count > 0) {
							foreach (var item in dataList) {
								Dictionary<string, object> appRequest = item as Dictionary<string, object>;
								// Skips any request that lacks any of these keys. "from" is
								// checked but never read.
								if (appRequest != null && appRequest.Count > 0 && appRequest.ContainsKey("application") &&
									appRequest.ContainsKey("id") && appRequest.ContainsKey("to") && appRequest.ContainsKey("from")) {
									Dictionary<string, object> application = appRequest["application"] as Dictionary<string, object>;
									string applicationId = application["id"].ToString();
										string requestId = appRequest["id"].ToString();
										Dictionary<string, object> to = appRequest["to"] as Dictionary<string, object>;
										string toId = to["id"].ToString();
										// Keeps only requests from this app and addressed to the
										// logged-in user.
										if (applicationId == FB.AppId && toId == this.FbId) {
											idList.Add(requestId);
										}
								}
							}
						}
						if (idList.Count > 0) {
							string ids = string.Empty;
							for (int i = 0; i < idList.Count; i++) {
								if (i == 0) {
									ids = idList[i];
								} else {
									ids = ids + "," + idList[i];
								}
							}
							if (IsDev) {
								Debug.Log(ids);
							}
							FB.API("/?ids=" + ids, HttpMethod.DELETE, delegate (IGraphResult deleteRespone) {
								if (IsDev) {
									Debug.Log(deleteRespone);
								}
							});
						}
					}
				});
			}
		}

		/// <summary>
		/// Fetches all recorded request ids in one batched Graph call, a POST whose query carries
		/// method=get. Any id missing from the response is treated as accepted: it leaves
		/// RequestIdSet and its recipient part joins AcceptInviteIdSet. The callback runs on every
		/// path, including errors, logged-out users and an empty request set.
		/// </summary>
		public void CheckInviteSuccess(Action cb = null) {
			if (IsLoggedIn && RequestIdSet.Count > 0) {
				string ids = string.Empty;
				foreach (var id in RequestIdSet) {
					if(string.IsNullOrEmpty(ids)) {
						ids = id;
					} else {
						ids = ids + "," + id;
					}
				}

				// For entries "900_1" and "900_2" the path becomes "/?ids=900_1,900_2&method=get".
				ids = "/?ids=" + ids + "&method=get";

				if (IsDev) {
					Debug.Log(ids);
				}
				FB.API(ids, HttpMethod.POST, delegate (IGraphResult result) {
					Debug.Log(result.RawResult);
					if (string.IsNullOrEmpty(result.Error)) {
						List<string> successList = new List<string>();
						foreach (var id in RequestIdSet) {
							if (!result.ResultDictionary.ContainsKey(id)) {
								successList.Add(id);
							}
						}
						if (successList.Count > 0) {
						    int oldCount = AcceptInviteIdSet.Count;
							foreach (var id in successList) {
								if (RequestIdSet.Contains(id)) {
									RequestIdSet.Remove(id);

									Debug.Log("remove request:" + id);
									// "900_2" splits into ["900","2"], so "2" is counted as
									// accepted. An entry with no underscore is removed without
									// being counted.
									string[] splits = id.Split('_');
									if (splits.Length >= 2) {
										var acceptId = splits[1];
										if (!AcceptInviteIdSet.Contains(acceptId)) {
											AcceptInviteIdSet.Add(acceptId);
										}
									}
								}
							}
							// A non-empty successList always removed entries, so the request list
							// is always rewritten here. The accepted list is rewritten only when
							// its count changed.
							SaveRequestIds();
						    if (oldCount != AcceptedInviteCount) {
						        SaveAcceptIds();
                            }
							if (IsDev) {
								Debug.Log("accept count:" + AcceptedInviteCount);
							}
						}
					} else {
						Debug.Log("handle invite error:" + result.Error.ToString());
					}
					if (cb != null) {
						cb();
					}
				});
			}else if (cb != null) {
				cb();
			}
		}

		/// <summary>
		/// Runs after each login. The two calls are asynchronous and do not wait for each other.
		/// </summary>
		private void HandleInvitedRequest() {
            CheckInviteSuccess(null);
            AcceptInviteByOther();
        }
		#endregion

		#region Login
		public bool IsLoggedIn {
			get { return FB.IsLoggedIn; }
		}

		private System.Action<bool> _loginCB;

		/// <summary>
		/// When already logged in, refreshes the profile and invite data and reports true
		/// synchronously. Otherwise it stores the callback for AuthCallback and asks for
		/// public_profile and email.
		/// </summary>
		public void Login(System.Action<bool> cb) {
			_loginCB = null;
			if (IsLoggedIn) {
				GetUserInfoFromFB();
				HandleInvitedRequest();
				if (cb != null) {
					cb(true);
				}
				return;
			}
			_loginCB = cb;
			var perms = new List<string>() { "public_profile", "email" };
			FB.LogInWithReadPermissions(perms, this.AuthCallback);
		}

		/// <summary>
		/// Read from the current access token on the first access while logged in, then cached.
		/// Logout empties it so the next login reads it again, and it stays empty while logged out.
		/// </summary>
		public string FbId {
			get {
				if (string.IsNullOrEmpty(_fbId) && IsLoggedIn) {
					_fbId = AccessToken.CurrentAccessToken.UserId;
				}
				return this._fbId;
			}
		}

		/// <summary>
		/// Set by GetUserInfoFromFB and null until its response arrives. FBSave sends an empty
		/// string in place of null.
		/// </summary>
		private string _email;
		private string Email {
			get { return _email; }
		}

		/// <summary>
		/// Null until GetUserInfoFromFB sees a "name"; SubmitScore sends it as it is.
		/// </summary>
		private string _name;
		private string Name {
			get { return _name; }
		}

		private string ProfileUrl {
			get { return _profileUrl; }
		}

		public string GetFBId() {
			return FbId;
		}

		/// <summary>
		/// Fills _email, _name and _profileUrl from "/me". Nothing is signalled when it finishes,
		/// so later backend calls send whatever values have arrived by then. Errors are only
		/// logged.
		/// </summary>
		private void GetUserInfoFromFB() {
			if (IsLoggedIn) {
				FB.API("/me?fields=id,name,email,picture", HttpMethod.GET, (IGraphResult response) => {
					if (string.IsNullOrEmpty(response.Error)) {
						if (response.ResultDictionary.ContainsKey("email")) {
							_email = response.ResultDictionary["email"].ToString();
							Debug.Log("fb email:" + _email);
							if (response.ResultDictionary.ContainsKey("id")) {
								Debug.Log("fb id:" + response.ResultDictionary["id"].ToString() + " " + FbId);
							}
						}
						if (response.ResultDictionary.ContainsKey("name")) {
							_name = response.ResultDictionary["name"].ToString();
							Debug.Log("fb name:" + _name);
							if (response.ResultDictionary.ContainsKey("id")) {
								Debug.Log("fb id:" + response.ResultDictionary["id"].ToString() + " " + FbId);
							}
						}
						if (response.ResultDictionary.ContainsKey("picture")) {
							Dictionary<string, object> data = response.ResultDictionary["picture"] as Dictionary<string, object>;
							if (data != null && data.ContainsKey("data")) {
								Dictionary<string, object> url = data["data"] as Dictionary<string, object>;
								if (url != null && url.ContainsKey("url")) {
									_profileUrl = url["url"].ToString();
									Debug.Log("fb profile pic::" + _profileUrl);

									if (response.ResultDictionary.ContainsKey("id")) {
										Debug.Log("fb id:" + response.ResultDictionary["id"].ToString() + " " + FbId);
										// When the response has an id, the picture URL from
										// "picture.data.url" is replaced by the Graph picture
										// endpoint for that id, so the stored URL depends on the
										// id rather than on the picture data.
										_profileUrl = string.Format("https://graph.facebook.com/{0}/picture", response.ResultDictionary["id"]);
									}
								}
							}
						}
					} else {
						Debug.Log("fb get email error:" + response.Error);
					}
				});
			}
		}

		/// <summary>
		/// Acts only when a Login call is waiting. Success is judged by IsLoggedIn, not by the
		/// result object. The caller's callback runs before the profile fetch and invite checks
		/// start.
		/// </summary>
		private void AuthCallback(ILoginResult result) {
			if (_loginCB != null) {
				System.Action<bool> currentCB = _loginCB;
				_loginCB = null;
				if (currentCB != null) {
					currentCB(IsLoggedIn);
				}
				if (IsLoggedIn) {
					GetUserInfoFromFB();
					HandleInvitedRequest();
				} else if (result != null) {
					Debug.Log(result.ToString());
				}
			}
		}

		/// <summary>
		/// new Uri throws if link is not a valid absolute URI. The callback gets true unless the
		/// user cancelled, including when the share returned an error.
		/// </summary>
		public void SharePost(string link, System.Action<bool> cb) {
			FB.ShareLink(new Uri(link), "title", "description", null, delegate (IShareResult result) {
				if (cb != null) {
					cb(!result.Cancelled);
				}
			});
		}

		#endregion

		private System.Action<bool> _logoutCB;

		/// <summary>
		/// Clears the cached id at once and reports true after the end of the current frame, via a
		/// coroutine. If Logout is called twice in one frame, only the second callback fires, once,
		/// because the first coroutine consumes it and the second finds null.
		/// </summary>
		public void Logout(Action<bool> cb) {
			FB.LogOut();
			_fbId = string.Empty;

			_logoutCB = cb;
			this.StartCoroutine(LogoutWait());
		}

		private IEnumerator LogoutWait() {
			yield return new WaitForEndOfFrame();
			var currentCB = _logoutCB;
			_logoutCB = null;
			if (currentCB != null) {
				currentCB(true);
			}
		}

		public SocialPlatform SocialPlatform {
			get { return SocialPlatform.Facebook; }
		}

		/// <summary>
		/// Logs the amount as a USD purchase, and only while logged in.
		/// </summary>
		public void LogPurchase(float amount, Dictionary<string, object> param) {
			if (IsLoggedIn) {
				FB.LogPurchase(amount, "USD", param);
			}
		}

		/// <summary>
		/// POSTs the save string to the backend and passes DecodeSaveMessage's success flag and
		/// update time to the callback. Abort and timeout states leave (false, 0), and so does
		/// being logged out. No timeouts are set, so the library defaults apply.
		/// </summary>
		public void FBSave(string dataString, Action<bool, long> cb) {
			if (IsLoggedIn) {
				HTTPRequest request = new HTTPRequest(new Uri(FbSavePath), HTTPMethods.Post, (req, resp) => {
					bool success = false;
					long updatedTime = 0;
					switch (req.State) {
						// The request finished without any problem.
						case HTTPRequestStates.Finished:
							Debug.Log("Request Finished Successfully!\n");
							this.DecodeSaveMessage(resp.DataAsText, out success, out updatedTime);
							break;

						// The request finished with an unexpected error. The request's Exception property may contain more info about the error.
						case HTTPRequestStates.Error:
							Debug.Log("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
							break;
					}
					if (cb != null) {
						cb(success, updatedTime);
					}
				});
				var param = new Dictionary<string, object> {
					{ "game_code", this._gameCode },
					{ "platform", this._platform },
					{ "fbid", this.FbId },
					{ "email", Email != null ? Email : string.Empty },
					{ "data", dataString },
				};
				// Double encoding: the inner object becomes a string that is the value of "data",
				// giving a body like {"data":"{\"game_code\":...}"}.
				string dataParamStr = Json.Serialize(param);
				var dataParam = new Dictionary<string, string> {
					{ "data", dataParamStr }
				};
				dataParamStr = Json.Serialize(dataParam);
				request.RawData = Encoding.UTF8.GetBytes(dataParamStr);
				request.Send();
			} else if (cb != null) {
				cb(false, 0);
			}
		}

		/// <summary>
		/// Success needs a JSON object whose "error_code" is absent or at most 0 and whose "data"
		/// is non-null. For example, {"error_code":0,"data":{...}} succeeds. MiniJSON parses whole
		/// numbers as long, hence the casts.
		/// </summary>
		private void DecodeSaveMessage(string dataStr, out bool success, out long updatedTime) {
			success = false;
			updatedTime = 0;
			var msgDict = (Json.Deserialize(dataStr) as Dictionary<string, object>);
			if (msgDict == null) {
				Debug.LogError("Facebook service dict is null");
				return;
			}
			if (msgDict.ContainsKey("error_code") && (long)msgDict["error_code"] > 0) {
				Debug.LogError("Facebook service save error code:" + msgDict["error_code"]);
				return;
			}
			if (!msgDict.ContainsKey("data") || msgDict["data"] == null) {
				return;
			}

			success = true;
			var dataDict = msgDict["data"] as Dictionary<string, object>;
			if (dataDict.ContainsKey("data")) {
				updatedTime = (long)dataDict["last_update"];
			}
		}

		/// <summary>
		/// Loads the cloud save with 5-second connect and request timeouts. The inner "data" string
		/// is parsed again as JSON, and the result stays null when it is empty or is not an object.
		/// </summary>
		public void FBGetSave(Action<bool, long, Dictionary<string, object>> cb) {
			if (IsLoggedIn) {
				HTTPRequest request = new HTTPRequest(new Uri(FbGetSavePath), HTTPMethods.Post, (req, resp) => {
					bool success = false;
					Dictionary<string, object> resultData = null;
					string dataStr = string.Empty;
					long updatedTime = 0;
					switch (req.State) {
						// The request finished without any problem.
						case HTTPRequestStates.Finished:
							Debug.Log("Request Finished Successfully!\n");
							this.DecodeGetSaveMessage(resp.DataAsText, out success, out dataStr, out updatedTime);
							if (success && !string.IsNullOrEmpty(dataStr)) {
								resultData = Json.Deserialize(dataStr) as Dictionary<string, object>;
							}
							break;

						// The request finished with an unexpected error. The request's Exception property may contain more info about the error.
						case HTTPRequestStates.Error:
							Debug.Log("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
							break;
					}
					if (cb != null) {
						cb(success, updatedTime, resultData);
					}
				});
				var param = new Dictionary<string, object> {
					{ "game_code", this._gameCode },
					{ "platform", this._platform },
					{ "fbid", this.FbId },
				};
				string dataParamStr = Json.Serialize(param);
				var dataParam = new Dictionary<string, string> {
					{ "data", dataParamStr }
				};
				dataParamStr = Json.Serialize(dataParam);
				request.ConnectTimeout = TimeSpan.FromSeconds(5);
				request.Timeout = TimeSpan.FromSeconds(5);
				request.RawData = Encoding.UTF8.GetBytes(dataParamStr);
				request.Send();
			} else if (cb != null) {
				cb(false, 0, null);
			}
		}

		/// <summary>
		/// Same checks as DecodeSaveMessage, and it also returns the save payload, which is itself
		/// a JSON string.
		/// </summary>
		private void DecodeGetSaveMessage(string dataStr, out bool success, out string resultDataStr, out long updatedTime) {
			success = false;
			resultDataStr = string.Empty;
			updatedTime = 0;
			var msgDict = (Json.Deserialize(dataStr) as Dictionary<string, object>);
			if (msgDict == null) {
				Debug.LogError("Facebook service dict is null");
				return;
			}
			if (msgDict.ContainsKey("error_code") && (long)msgDict["error_code"] > 0) {
				Debug.LogError("Facebook service get save error code:" + msgDict["error_code"]);
				return;
			}
			if (!msgDict.ContainsKey("data") || msgDict["data"] == null) {
				return;
			}

			success = true;
			var dataDict = msgDict["data"] as Dictionary<string, object>;
			if (dataDict.ContainsKey("data")) {
				updatedTime = (long)dataDict["last_update"];
				resultDataStr = (string)dataDict["data"];
			}
		}

		/// <summary>
		/// Success means only that the HTTP request finished; the response body is not inspected.
		/// Name and profile_url come from GetUserInfoFromFB, so a score sent before that response
		/// arrives carries a null name and the default picture.
		/// </summary>
		public void SubmitScore(long score, int leaderboardId, Action<bool> cb) {
			if (IsLoggedIn) {
				HTTPRequest request = new HTTPRequest(new Uri(FbSubmitScorePath), HTTPMethods.Post, (req, resp) => {
					bool success = false;
					switch (req.State) {
						case HTTPRequestStates.Finished:
							if (IsDev) {
								Debug.Log("Request Finished Successfully!\n");
							}
							success = true;
							break;

						case HTTPRequestStates.Error:
							Debug.Log("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
							break;

						case HTTPRequestStates.Aborted:
						case HTTPRequestStates.ConnectionTimedOut:
						case HTTPRequestStates.TimedOut:
							Debug.Log("Request timeout! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
							break;
					}
					if (cb != null) {
						cb(success);
					}
				});
				var param = new Dictionary<string, object> {
					{ "game_code", this._gameCode },
					{ "platform", this._platform },
					{ "user_id", this.FbId },
					{ "name", this.Name },
					{ "profile_url", this.ProfileUrl },
					{ "leaderboard_id", leaderboardId },
					{ "score", score }
				};
				string dataParamStr = Json.Serialize(param);
				var dataParam = new Dictionary<string, string> {
					{ "data", dataParamStr }
				};
				dataParamStr = Json.Serialize(dataParam);
				if (IsDev) {
					Debug.Log(dataParamStr);
				}
				// Timeouts here are 15 seconds; the load path uses 5 and the rank query uses 20.
				request.ConnectTimeout = TimeSpan.FromSeconds(15);
				request.Timeout = TimeSpan.FromSeconds(15);
				request.RawData = Encoding.UTF8.GetBytes(dataParamStr);
				request.Send();
			} else if (cb != null) {
				cb(false);
			}
		}

		/// <summary>
		/// Works without login by sending "none" as the user id. The callback gets the "top" list,
		/// the "current" list around the player, and currentRank. Either list stays null when its
		/// key is missing, and rank stays 0.
		/// </summary>
		public void GetRank(int leaderboardId, int startRank, int endRank, int userCount, Action<bool, List<FBRankInfo>, List<FBRankInfo>, int> cb) {
			HTTPRequest request = new HTTPRequest(new Uri(FbGetRankPath), HTTPMethods.Post, (req, resp) => {
				List<FBRankInfo> top3 = null;
				List<FBRankInfo> aroundme = null;
				int rank = 0;
				bool success = false;
				switch (req.State) {
					// The request finished without any problem.
					case HTTPRequestStates.Finished:
						Debug.Log("Request Finished Successfully!\n" + resp.DataAsText);
						var msgDict = (Json.Deserialize(resp.DataAsText) as Dictionary<string, object>);
						if (msgDict == null) {
							Debug.LogError("Facebook service dict is null");
							break;
						}
						if (msgDict.ContainsKey("error_code") && (long)msgDict["error_code"] > 0) {
							Debug.LogError("Facebook service get save error code:" + msgDict["error_code"]);
							break;
						}
						if (!msgDict.ContainsKey("data") || msgDict["data"] == null) {
							break;
						}

						success = true;
						var dataDict = msgDict["data"] as Dictionary<string, object>;
						if (dataDict.ContainsKey("currentRank")) {
							// MiniJSON gives long for integers, so the value is unboxed as long
							// before narrowing to int.
							rank = (int)(long)dataDict["currentRank"];
						}

						if (dataDict.ContainsKey("top")) {
							top3 = new List<FBRankInfo>();
							// Each item must carry name, score, rank and profile_url. Rank and
							// score are unboxed from long in the same way as currentRank.
							var list = (List<object>)dataDict["top"];
							for (int i = 0; i < list.Count; i++) {
								var rankdata = list[i] as Dictionary<string, object>;
								FBRankInfo info = new FBRankInfo();
								info.Name = rankdata["name"].ToString();
								info.Score = (long)rankdata["score"];
								info.Rank = (int)(long)rankdata["rank"];
								info.ProfileUrl = rankdata["profile_url"].ToString();
								top3.Add(info);
							}
						}

						if (dataDict.ContainsKey("current")) {
							aroundme = new List<FBRankInfo>();
							var list = (List<object>)dataDict["current"];
							for (int i = 0; i < list.Count; i++) {
								var rankdata = list[i] as Dictionary<string, object>;
								FBRankInfo info = new FBRankInfo();
								info.Name = rankdata["name"].ToString();
								info.Score = (long)rankdata["score"];
								info.Rank = (int)(long)rankdata["rank"];
								info.ProfileUrl = rankdata["profile_url"].ToString();
								aroundme.Add(info);
							}
						}


						break;

					// The request finished with an unexpected error. The request's Exception property may contain more info about the error.
					case HTTPRequestStates.Error:
						Debug.Log("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
						break;

					case HTTPRequestStates.Aborted:
					case HTTPRequestStates.ConnectionTimedOut:
					case HTTPRequestStates.TimedOut:
						Debug.Log("Request timeout! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
						break;
				}
				if (cb != null) {
					cb(success, top3, aroundme, rank);
				}
			});
			var param = new Dictionary<string, object> {
					{ "game_code", this._gameCode },
					{ "platform", this._platform },
					{ "user_id", IsLoggedIn ? this.FbId : "none"},
					{ "leaderboard_id", leaderboardId},
					{ "start_rank", startRank},
					{ "end_rank", endRank},
					{ "user_count", userCount },
				};
			string dataParamStr = Json.Serialize(param);
			var dataParam = new Dictionary<string, string> {
					{ "data", dataParamStr }
				};
			dataParamStr = Json.Serialize(dataParam);
			if (IsDev) {
				Debug.Log(dataParamStr);
			}
			request.ConnectTimeout = TimeSpan.FromSeconds(20);
			request.Timeout = TimeSpan.FromSeconds(20);
			request.RawData = Encoding.UTF8.GetBytes(dataParamStr);
			request.Send();
		}
	}
}
