/*
 * Connects the game to Firebase. Initialize signs in anonymously if needed, writes the user's
 * record under users/<uid>, stores a fresh ID token in saved player data, and fetches remote
 * config, whose values FetchComplete copies into GameManager's playerData. Messaging callbacks
 * turn push data into chapter discounts and free hints, and store the device token, parking it in
 * two fields until a user exists. The SetRemoteDB methods write purchase and progress flags with
 * server timestamps and mirror them as analytics user properties; each database write is skipped
 * while no user is signed in. Initialize must run first, since most methods read mFBauth and
 * mDatabaseRef.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Messaging;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Firebase.Unity.Editor;

using SheepUtils;

public class FirebaseUtils : Singleton<FirebaseUtils>
{
	protected FirebaseUtils ()
	{
	}

	/// <summary>
	/// Both references are assigned only in Initialize; methods that read them before that would
	/// dereference null.
	/// </summary>
	private FirebaseAuth mFBauth;
	private DatabaseReference mDatabaseRef;

	// for the in case we got the deviceId token before the user was logged in
	private bool mTokenNeedToBeSentToServer = false;
	/// <summary>
	/// Read only by SetRemoteUserDetails, which writes it to users/&lt;uid&gt;/deviceId and clears
	/// the flag above.
	/// </summary>
	private string mDeviceIdToken = null;

	/// <summary>
	/// Root child under which each record is keyed by the signed-in user's UserId.
	/// </summary>
	private const string USERS_PATH = "users";

	/// <summary>
	/// Each call adds another pair of messaging handlers, so it is meant to run once.
	/// systemLanguage goes into the user record, and isFirstTime matters only for an already
	/// signed-in user. The closing fetch uses a zero cache expiration, so every call asks the
	/// server for fresh remote config.
	/// </summary>
	public void Initialize(string systemLanguage, bool isFirstTime)
	{
		FirebaseApp.DefaultInstance
			.SetEditorDatabaseUrl(Constants.FIREBASE_DATABASE_URL);

		FirebaseMessaging.TokenReceived += OnTokenReceived;
		FirebaseMessaging.MessageReceived += OnMessageReceived;		

		mFBauth = FirebaseAuth.DefaultInstance;
		mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;

		// After a successful anonymous sign-in the full record is written unconditionally. On
		// cancel or fault the continuation returns early, so this session gets no record, no
		// lastUseTime and no token.
		if (mFBauth.CurrentUser == null) {
			Debug.Log ("No current user, signing in");
			mFBauth.SignInAnonymouslyAsync ().ContinueWith (task => {
				if (task.IsCanceled) {
					Debug.LogError ("SignInAnonymouslyAsync was canceled.");
					return;
				}
				if (task.IsFaulted) {
					Debug.LogError ("SignInAnonymouslyAsync encountered an error: " + task.Exception);
					return;
				}

				Debug.Log ("User signed in successfully: " + mFBauth.CurrentUser.DisplayName + " , id: " + mFBauth.CurrentUser.UserId);

				SetRemoteUserDetails (systemLanguage);
				SetRemoteUserLastsUpdateTime();
				CheckIfPart2OrPart3NeedToBeUpdatedInDatabse ();

				// generate the FBuserIdToken
				mFBauth.CurrentUser.TokenAsync (true).ContinueWith (task2 => {
					// TokenAsync(true) forces a fresh ID token; a canceled or failed request
					// leaves the previously saved FBUserIdToken as it was.
					if (task2.IsCanceled) {
						return;
					}
					if (task2.IsFaulted) {
						return;
					}

					Debug.Log("Got FB id token");
					// Saved with the player data, where CheckIfVersionIsStolen later reads it.
					Singleton<GameManager>.Instance.playerData.general.FBUserIdToken = task2.Result;
					Singleton<GameManager>.Instance.SaveData();
				});

			});
		} else {
			Debug.Log ("User already signed in: " + mFBauth.CurrentUser.DisplayName + " , id: " + mFBauth.CurrentUser.UserId);
			// SetRemoteUserDetails replaces the whole users/<uid> node, so here it runs only on a
			// first launch; otherwise only lastUseTime and the chapter check touch the database.
			if (isFirstTime) {
				SetRemoteUserDetails (systemLanguage);
			}
			SetRemoteUserLastsUpdateTime();
			CheckIfPart2OrPart3NeedToBeUpdatedInDatabse ();

			// generate the FBuserIdToken
			mFBauth.CurrentUser.TokenAsync (true).ContinueWith (task2 => {
				if (task2.IsCanceled) {
					return;
				}
				if (task2.IsFaulted) {
					return;
				}

				Debug.Log("Got FB id token");
				Singleton<GameManager>.Instance.playerData.general.FBUserIdToken = task2.Result;
				Singleton<GameManager>.Instance.SaveData();
			});
		}

		//Fetch server config
		FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero).ContinueWith(FetchComplete);
	}

	/// <summary>
	/// Shape of the record written by SetRemoteUserDetails; JsonUtility serializes its public
	/// fields into the JSON sent to users/&lt;uid&gt;.
	/// </summary>
	private class UserData {
		public string uid;
		public string platform;
		public string version;
		public string language;
		public string systemVersion;
		public object registerDate;
		public int ABNumber;
		public string installerName = string.Empty;
	}

	/// <summary>
	/// Continuation of the remote config fetch. Values are applied only when the fetch succeeded
	/// and ActivateFetched returns true; on any other outcome nothing is saved and no event fires.
	/// </summary>
	void FetchComplete(System.Threading.Tasks.Task fetchTask) {
		if (fetchTask.IsCompleted && FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success) {
			Debug.Log("Fetch completed successfully on: " + FirebaseRemoteConfig.Info.FetchTime.ToLocalTime());

			if (FirebaseRemoteConfig.ActivateFetched()) {

				ConfigValue tmpRemoteConfigVal;

				//Stores[blockUser].blockUser [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("blockUser");
				// Each key overrides local player data only when its source is not StaticValue and
				// its text is non-empty. A key the server does not supply therefore leaves the
				// stored setting unchanged.
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.blockUser.blockUser = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[blockUser].blockMessage [str]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("blockMessage");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.blockUser.blockMessage = tmpRemoteConfigVal.StringValue;
				}

				//Stores[configuration].showSelfieCamera [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("showSelfieCamera");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.showSelfieCamera = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[configuration].allowGOW [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("allowGOW");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.allowGOW = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[general].allowScreenSelection [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("screenSelection");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.general.allowScreenSelection = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[rateUs].disableIOS11Review [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("disableIOS11Review");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.rateUs.disableIOS11Review = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[configuration].fbAnalyticsEnabled [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("fbAnalyticsEnabled");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabled = tmpRemoteConfigVal.BooleanValue;
				}


				//Stores[configuration].fbAnalyticsEnabledDelay [float]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("fbAnalyticsEnabledDelay");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					// Numbers arrive as double and are narrowed. simonGameNumOfLevels below is
					// truncated, so 7.9 becomes 7.
					Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabledDelay = (float)tmpRemoteConfigVal.DoubleValue;
				}

				//Stores[configuration].simonGameNumOfLevels [int]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("simonGameNumOfLevels");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.simonGameNumOfLevels = (int)tmpRemoteConfigVal.DoubleValue;
				}

				//Stores[configuration].focusTimeSec [int]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("focusTimeSec");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					// LongValue is cast to int in an unchecked context, so values outside the int
					// range wrap.
					Singleton<GameManager>.Instance.playerData.configuration.focusTimeSec = (int)tmpRemoteConfigVal.LongValue;
				}

				//Stores[configuration].showInterstitials [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("showInterstitials");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.showInterstitials = tmpRemoteConfigVal.BooleanValue;
				}

				//Stores[configuration].interstitialsMap [int]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("interstitialsMap");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.interstitialsMap = (int)tmpRemoteConfigVal.LongValue;
				}

				//Stores[configuration].desertMemoryGameDelay [float]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("desertMemoryGameDelay");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.desertMemoryGameDelay = (float)tmpRemoteConfigVal.DoubleValue;
				}

				//Stores[configuration].allowKochava [bool]
				tmpRemoteConfigVal = FirebaseRemoteConfig.GetValue("allowKochava");
				if (tmpRemoteConfigVal.Source != ValueSource.StaticValue && !string.IsNullOrEmpty(tmpRemoteConfigVal.StringValue)) {
					Singleton<GameManager>.Instance.playerData.configuration.allowKochava = tmpRemoteConfigVal.BooleanValue;
				}


				//Save value and trigger event
				Singleton<GameManager>.Instance.SaveData();
				// Saved once after all keys, then listeners are told the server round finished.
				// Both happen only on the activated-success path.
				Singleton<EventManagerScript>.Instance.TriggerEvent("event__serverTransactionFinished", null);
			}
		}
	}

	/// <summary>
	/// Scans the push message's data pairs. A chapter discount is granted only when it is not
	/// already marked, that chapter is not open and the previous part is finished. Granting one
	/// breaks out of the loop, so pairs not yet visited are ignored. A discount pair whose
	/// conditions fail does not stop the scan. Each hnt pair adds to the hint counters and saves at
	/// once.
	/// </summary>
	public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
		Debug.Log("Received a new message");
		if(e.Message.Data.Count > 0) {
			foreach (KeyValuePair<string, string> iter in e.Message.Data) {
				if (iter.Key.Equals("ch2") && iter.Value.Equals("prc")) {
					Debug.Log("Got discount for chapter 2");

					// don't discount if already discounted or if we opened p2. just at the start of p3 (doesn't matter if discount for p3 is second)
					if (!Singleton<GameManager>.Instance.playerData.payment.markDiscountOnChapter2 &&
						!Singleton<GameManager>.Instance.playerData.payment.part2Open &&
						Singleton<GameManager>.Instance.playerData.general.playerFinishedPart1) {

						// The flag is set in memory and event_chapter2Discount is fired; SaveData
						// is not called on this path.
						Singleton<GameManager>.Instance.playerData.payment.markDiscountOnChapter2 = true;
						Singleton<EventManagerScript>.Instance.TriggerEvent("event_chapter2Discount", null);

						break;
					}
				}
				else if (iter.Key.Equals("ch3") && iter.Value.Equals("prc")) {
					Debug.Log("Got discount for chapter 3");

					// don't discount if already discounted or if we opened p3.
					if (!Singleton<GameManager>.Instance.playerData.payment.markDiscountOnChapter3 &&
						!Singleton<GameManager>.Instance.playerData.payment.part3Open &&
						Singleton<GameManager>.Instance.playerData.general.playerFinishedPart2) {
						
						// Same pattern as chapter 2, gated on part3Open and playerFinishedPart2.
						Singleton<GameManager>.Instance.playerData.payment.markDiscountOnChapter3 = true;
						Singleton<EventManagerScript>.Instance.TriggerEvent("event_chapter3Discount", null);

						break;
					}
				}
				else if (iter.Key.Equals("hnt") && iter.Value.Equals("add_b")) {
					Debug.Log("Got free b hint");

					Singleton<GameManager>.Instance.playerData.payment.bHintCount += 1;
					Singleton<GameManager>.Instance.SaveData();
				}
				else if (iter.Key.Equals("hnt") && iter.Value.Equals("add_p")) {
					Debug.Log("Got free pic hint");

					Singleton<GameManager>.Instance.playerData.payment.picHintCount += 1;
					Singleton<GameManager>.Instance.SaveData();
				}
				else if (iter.Key.Equals("hnt") && iter.Value.Equals("add_bp")) {
					Debug.Log("Got free pic and b hint");

					Singleton<GameManager>.Instance.playerData.payment.bHintCount += 1;
					Singleton<GameManager>.Instance.playerData.payment.picHintCount += 1;
					Singleton<GameManager>.Instance.SaveData();
				}
			}
		}
	}

	/// <summary>
	/// With a user signed in, the token goes straight to users/&lt;uid&gt;/deviceId; otherwise it
	/// is parked for SetRemoteUserDetails. A later token arriving before sign-in overwrites the
	/// parked one.
	/// </summary>
	public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
		Debug.Log("Received Registration Token: " + token.Token);
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child (USERS_PATH)
					.Child (mFBauth.CurrentUser.UserId)
					.Child ("deviceId")
					.SetValueAsync (token.Token);
		} else {
			mTokenNeedToBeSentToServer = true;
			mDeviceIdToken = token.Token;
		}
	}

	/// <summary>
	/// Builds the record from the device identifier, app version, the given language, GameManager's
	/// ABNumber and the installer name. It writes the record with SetRawJsonValueAsync, which
	/// replaces every child of users/&lt;uid&gt;, including chapter flags and deviceId.
	/// </summary>
	public void SetRemoteUserDetails(string systemLanguage) {
		if (mFBauth.CurrentUser != null) {
			string systemVersion = string.Empty;
			string platform = "Android";

			UserData user = new UserData() {
				uid = SystemInfo.deviceUniqueIdentifier,
				platform = platform,
				version = Application.version,
				language = systemLanguage,
				systemVersion = systemVersion,
				registerDate = ServerValue.Timestamp,
				ABNumber = Singleton<GameManager>.Instance.playerData.general.ABNumber,
				installerName = SheepUtils.PlatformUtils.getAndroidInstallerName()
			};

			string json = JsonUtility.ToJson (user);
			mDatabaseRef.Child (USERS_PATH)
				.Child (mFBauth.CurrentUser.UserId)
				.SetRawJsonValueAsync (json);

			// have the deviceID token
			if (mTokenNeedToBeSentToServer) {
				// Issued after the full record so the parked token is not wiped by the replacement
				// above. The flag is cleared first, so the token is sent only once.
				mTokenNeedToBeSentToServer = false;

				mDatabaseRef.Child (USERS_PATH)
					.Child (mFBauth.CurrentUser.UserId)
					.Child ("deviceId")
					.SetValueAsync (mDeviceIdToken);
			} 
		}
	}

	/// <summary>
	/// ServerValue.Timestamp makes the database fill in its own clock, so the device's clock does
	/// not affect lastUseTime.
	/// </summary>
	public void SetRemoteUserLastsUpdateTime() {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("lastUseTime")
						.SetValueAsync(ServerValue.Timestamp);
		}
	}

	/// <summary>
	/// Stores the given address under emailAfterChapter3 for the signed-in user.
	/// </summary>
	public void SetRemoteDBUserEmail(string emailAddress) {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("emailAfterChapter3")
						.SetValueAsync(emailAddress);
		}
	}

	public void SetRemoteDBUserBoughtHintPack() {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("hints")
						.Child("boughtHintPack")
						.SetValueAsync(true);
		}
	}

	/// <summary>
	/// Writes the bought flag and a server timestamp under chapter2. With boughtWithDiscount,
	/// usedDiscount holds a server timestamp rather than a bool. The analytics property is set only
	/// when a user exists, like the writes.
	/// </summary>
	public void SetRemoteDBUserBoughtChapter2(bool boughtWithDiscount = false) {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter2")
						.Child("boughtChapter2")
						.SetValueAsync(true);

			mDatabaseRef.Child(USERS_PATH)
				.Child(mFBauth.CurrentUser.UserId)
				.Child("chapter2")
				.Child("boughtChapter2TS")
				.SetValueAsync(ServerValue.Timestamp);

			if (boughtWithDiscount) {
				mDatabaseRef.Child(USERS_PATH)
					.Child(mFBauth.CurrentUser.UserId)
					.Child("chapter2")
					.Child("usedDiscount")
					.SetValueAsync(ServerValue.Timestamp);
			}

			FirebaseAnalytics.SetUserProperty("boughtChapter2", "true");
		}
	}

	/// <summary>
	/// Same layout as the chapter 2 method, under chapter3.
	/// </summary>
	public void SetRemoteDBUserBoughtChapter3(bool boughtWithDiscount = false) {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter3")
						.Child("boughtChapter3")
						.SetValueAsync(true);

			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter3")
						.Child("boughtChapter3TS")
						.SetValueAsync(ServerValue.Timestamp);

			if (boughtWithDiscount) {
				mDatabaseRef.Child(USERS_PATH)
							.Child(mFBauth.CurrentUser.UserId)
							.Child("chapter3")
							.Child("usedDiscount")
							.SetValueAsync(ServerValue.Timestamp);
			}

			FirebaseAnalytics.SetUserProperty("boughtChapter3", "true");
		}
	}

	/// <summary>
	/// Repairs the database from local state. It reads the whole users/&lt;uid&gt; node, and where
	/// playerData says a chapter is open but the database lacks the bought flag, it writes
	/// boughtChapterN true and the analytics property. This path writes no timestamp and clears
	/// nothing, so the database only gains flags.
	/// </summary>
	public void CheckIfPart2OrPart3NeedToBeUpdatedInDatabse() {
		//	check if we need to update part 2 or 3 as bought
		if (mFBauth.CurrentUser != null) {
			FirebaseDatabase.DefaultInstance
							.GetReference("users/" + mFBauth.CurrentUser.UserId)
							.GetValueAsync().ContinueWith(task => {
								// A faulted read is only logged; a completed read is parsed from
								// raw JSON with SimpleJSON.
								if (task.IsFaulted) {
									Debug.Log("Error getting user data from fb database");
								}
								else if (task.IsCompleted) {
									DataSnapshot dataSnap = task.Result;

									Debug.Log("Gotdata from fb database");

									var jsonAsString = dataSnap.GetRawJsonValue();
									var data = SimpleJSON.JSON.Parse(jsonAsString);

									// p2InDatabase becomes true only when both the chapter2 Value
									// and its boughtChapter2 Value are non-empty strings. Any
									// non-empty text counts, whatever the flag holds.
									bool p2InDatabase = false;
									string p2owner = data["chapter2"].Value;
									if (!string.IsNullOrEmpty(p2owner)) {
										var p2ownerNode = data["chapter2"].AsObject;
										string isP2OwnerbString = p2ownerNode["boughtChapter2"].Value;
										if (!string.IsNullOrEmpty(isP2OwnerbString)) {
											p2InDatabase = true;
										}
									}

									if (!p2InDatabase && Singleton<GameManager>.Instance.playerData.payment.part2Open) {
										// we need to update database
										Debug.Log("Chapter 2 bought, but not marked in db - marking");
										mDatabaseRef.Child(USERS_PATH)
														.Child(mFBauth.CurrentUser.UserId)
														.Child("chapter2")
														.Child("boughtChapter2")
														.SetValueAsync(true);

										FirebaseAnalytics.SetUserProperty("boughtChapter2", "true");
									}

									bool p3InDatabase = false;
									string p3owner = data["chapter3"].Value;
									if (!string.IsNullOrEmpty(p3owner)) {
										var p3ownerNode = data["chapter3"].AsObject;
										string isP3OwnerbString = p3ownerNode["boughtChapter3"].Value;
										if (!string.IsNullOrEmpty(isP3OwnerbString)) {
											p3InDatabase = true;
										}
									}

									if (!p3InDatabase && Singleton<GameManager>.Instance.playerData.payment.part3Open) {
										// we need to update database
										Debug.Log("Chapter 3 bought, but not marked in db - marking");
										mDatabaseRef.Child(USERS_PATH)
														.Child(mFBauth.CurrentUser.UserId)
														.Child("chapter3")
														.Child("boughtChapter3")
														.SetValueAsync(true);

										FirebaseAnalytics.SetUserProperty("boughtChapter3", "true");
									}
								}
							});
		}
	}

	/// <summary>
	/// Sets finishedChapter1, its server timestamp and the matching analytics user property.
	/// </summary>
	public void SetRemoteDBUserFinishedChapter1() {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter1")
						.Child("finishedChapter1")
						.SetValueAsync(true);

			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter1")
						.Child("finishedChapter1TS")
						.SetValueAsync(ServerValue.Timestamp);

			FirebaseAnalytics.SetUserProperty("finishedChapter1", "true");
		}
	}

	/// <summary>
	/// Chapter 2 counterpart of the method above, under chapter2.
	/// </summary>
	public void SetRemoteDBUserFinishedChapter2() {
		if (mFBauth.CurrentUser != null) {
			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter2")
						.Child("finishedChapter2")
						.SetValueAsync(true);

			mDatabaseRef.Child(USERS_PATH)
						.Child(mFBauth.CurrentUser.UserId)
						.Child("chapter2")
						.Child("finishedChapter2TS")
						.SetValueAsync(ServerValue.Timestamp);

			FirebaseAnalytics.SetUserProperty("finishedChapter2", "true");
		}
	}

	/// <summary>
	/// Returns an empty string, not null, while no user is signed in.
	/// </summary>
	public string GetFBId() {
		string res = string.Empty;

		if (mFBauth.CurrentUser != null) {
			res = mFBauth.CurrentUser.UserId;
		}

		return res;
	}

	/// <summary>
	/// Coroutine that needs a signed-in user and a saved ID token. It sends the token and the
	/// installer name as query parameters to checkThief and waits for the WWW request. Only a
	/// successful response whose text equals the current UserId sets userIsAThief and saves; errors
	/// or any other text leave the flag as it was.
	/// </summary>
	private IEnumerator CheckIfVersionIsStolen() {
		if (mFBauth.CurrentUser != null && !string.IsNullOrEmpty(Singleton<GameManager>.Instance.playerData.general.FBUserIdToken)) {
			Debug.Log("CheckIfVersionIsStolen...");

			string packageInstaller = PlatformUtils.getAndroidInstallerName ();
			string url = AppConfigurationScript.FirebaseFunctionsBaseURL + "checkThief?idToken=" + Singleton<GameManager>.Instance.playerData.general.FBUserIdToken + "&pi=" + packageInstaller;
			WWW www = new WWW(url);
			while (!www.isDone) {
				// Wait for download to complete
				yield return www;
			}
			if (string.IsNullOrEmpty(www.error)) {
				Debug.Log ("Ok! " + www.text);
				if (www.text == mFBauth.CurrentUser.UserId) {
					Singleton<GameManager>.Instance.playerData.general.userIsAThief = true;
					Singleton<GameManager>.Instance.SaveData();
				}
			} else {
				Debug.Log ("Error: " + www.error);
			}
		}
	}
}
