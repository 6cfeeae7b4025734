/*
 * Draws an IMGUI test screen that walks through the SDK steps in order: init, notice, login
 * refresh, then logout or login, profile, and friend, timeline and message calls, plus sending the
 * access token to the game server. Each step's button appears only after the previous step's
 * callback has set its flag, because OnGUI returns early while that flag is unset. Results appear
 * in a single modal dialog, and while it is open OnGUI draws nothing else.
 */
using UnityEngine;
using System.Collections;
using LineSDK;

public class TridentSDKTester : MonoBehaviour {

    delegate void windowCallback();

    const int w = 420;
    /// <summary>
    /// Dialog height. It is recomputed from the dialog text when one is set; otherwise the last
    /// value, starting at 500, stays in use.
    /// </summary>
    int h = 500;

    /// <summary>
    /// Step flags are set inside SDK callbacks and never cleared here, so a button guarded by its
    /// own flag stays hidden once its step completes.
    /// </summary>
    private bool init;
    private bool notice;
    private bool refresh;
    private bool login;
    private bool getProfile;

    // DialogWindow
    int dialogWindowId = 0;
    private string dialogText;
    private string dialogTitle;

    windowCallback onConfirmWindow;

    private string userID = string.Empty;

    // Use this for initialization
    void Start () {

    }

    void NullFunction( Hashtable table ) {
        Debug.Log( "NullFunction" );
    }


    #region DialogWindow
    /// <summary>
    /// Returns false when no dialog is pending (id 0). Otherwise it sizes the dialog by text length
    /// and centres it: 120 characters give 120 / 50 = 2 rows, so h = 2 * 20 + 200 = 240. A null
    /// title shows as an exclamation mark.
    /// </summary>
    bool updateDialogWindow()
    {
        if( dialogWindowId == 0 )
            return false;

        if( dialogText != null )
            h = dialogText.Length / 50 * 20 + 200;

        GUI.ModalWindow( dialogWindowId, new Rect( ( Screen.width - w ) / 2, ( Screen.height - h ) / 2, w, h ), showDialogWindow, dialogTitle != null ? dialogTitle : "!" );

        return true;
    }

    void showDialogWindow( int windowId )
    {
        // The label takes the dialog height minus 100, leaving room for the 50-pixel OK button.
        GUILayout.Label( dialogText != null ? dialogText : "??", GUILayout.Height(h - 100) );

        if( GUILayout.Button( "OK", GUILayout.Height( 50 )))
        {
            // The confirm callback runs before the dialog is cleared; resetting the id to 0 lets
            // the next OnGUI draw the step buttons again.
            if( onConfirmWindow != null )
                onConfirmWindow();
            onConfirmWindow = null;
            dialogWindowId = 0;
        }
    }

    /// <summary>
    /// Any nonzero id opens the dialog; a call while one is open replaces its title, text and
    /// callback.
    /// </summary>
    void SetDialogWidow( string inDialogTitle, string inDialogText, windowCallback inOnConfirmWindow ) {
        dialogWindowId = 1;
        dialogTitle = inDialogTitle;
        dialogText = inDialogText;

        onConfirmWindow = inOnConfirmWindow;
    }
    #endregion

    void OnGUI( ) {
        if( updateDialogWindow())
            return;

        // Selects the Line platform before initializing; init is set in the callback whatever the
        // result.
        if (!init && GUILayout.Button ("1. Init", GUILayout.Height (60), GUILayout.Width (Screen.width))) {
            Sns.SetPlatform(Sns.Platform.Line);
            TridentSDKManager.Instance.Init (delegate (bool result) {
                SetDialogWidow ("Init", " Success? " + result, null);
                init = true;
            });
        }
            
        if( !init ) {
            return;
        }

        if( !notice && GUILayout.Button( "2. GetNotice", GUILayout.Height( 60 ), GUILayout.Width( Screen.width ))) {
            TridentSDKManager.Instance.GetNotice( delegate( bool result, LanNotificationInfo[] list ) {
                // Shows only the first notice's title and content; an empty list shows a zero
                // count.
                if( list.Length > 0 ) {
                    SetDialogWidow( "GetNotice", list[0].title + "\n" + list[0].content, null );
                } else {
                    SetDialogWidow( "GetNotice", "lenth : " + 0, null );
                }

                notice = true;
            });
        }

        if( !notice ) {
            return;
        }

        if( !refresh && GUILayout.Button( "3. Login Refresh", GUILayout.Height( 60 ), GUILayout.Width( Screen.width ))) {
            TridentSDKManager.Instance.Refresh( delegate( bool result ) {
                SetDialogWidow( "Refresh", "Success : " + result, null );
                // refresh is set whether or not the refresh succeeded, so the logout and login
                // buttons appear either way; login is set only on success.
                refresh = true;

                if( result ) {
                    login = true;
                }
            });
        }

		if( !refresh ) {
            return;
        }
        
        // Logout changes none of the step flags.
        if( GUILayout.Button( "4. Logout", GUILayout.Height( 60 ), GUILayout.Width( Screen.width ))) {
            TridentSDKManager.Instance.Logout();
            SetDialogWidow( "Logout", "!", null );
        }

		if( GUILayout.Button( "4. Login", GUILayout.Height( 60 ), GUILayout.Width( Screen.width ))) {
			// login is set whatever the result; OnDataMigrationHandler is passed as the migration
			// callback.
			TridentSDKManager.Instance.Login( delegate( bool result ) {
					SetDialogWidow( "Login", "Success : " + result, null );
					login = true;
				}

				, new TridentSDKManager.TridnetCallbackMigrationData(OnDataMigrationHandler)
			);
		}

		// 4. 로그인 게스트
		if(GUILayout.Button( "4. Login Guest", GUILayout.Height( 60 ), GUILayout.Width( Screen.width ))) {
			TridentSDKManager.Instance.LoginGuest( delegate( bool result ) {
					SetDialogWidow( "Login Guest", "Success : " + result, null );
					login = true;
				}

				, new TridentSDKManager.TridnetCallbackExistGuestUser(OnResetGuestHandler)
			);
		}

        // The profile button and those after it need login. While getProfile is unset, OnGUI
        // returns below, which also hides the access-token row.
        if( login ) {
            if( !getProfile && GUILayout.Button( "5. GetUserProfile", GUILayout.Height( 100 ), GUILayout.Width( Screen.width ))) {
                TridentSDKManager.Instance.GetProfile( delegate( bool result ) {
                    SetDialogWidow( "GetUserProfile", "Success : " + result, null );

                    getProfile = true;
                });
            }

			if( !getProfile ) {
				return;
			}

            // 친구목록
			if (GUILayout.Button ("5. GetFriend", GUILayout.Height (100), GUILayout.Width (Screen.width))) {

				TridentSDKManager.Instance.GetFriendList( delegate( bool result ) {
					SetDialogWidow ("GetFriend", "Success : " + result, null);
				});
			}
			// 타임라인
			if (GUILayout.Button ("5. Timeline", GUILayout.Height (100), GUILayout.Width (Screen.width))) {

                // Sets the stored Line user id to 1 before posting the ScoreNo1 action.
                ServerModel.Instance.line_user_info.id = "1";

                (Sns.Instance as SnsDataLine).PostAction( delegate( bool isSuccess ) {
					SetDialogWidow ("PostAction", "Success : " + isSuccess, null);
				}, SnsDataLine.PostType.ScoreNo1, string.Empty );
			}

            // 라인 메시지.
            if (GUILayout.Button ("5. LineMsg", GUILayout.Height (100), GUILayout.Width (Screen.width))) {

                // Sends to the fixed id given below and reports only the success flag.
                SnsMsgSender.SendHeart( delegate( bool isSuccess, string pId ) {
					SetDialogWidow ("SendLineMessage", "Success : " + isSuccess, null);
				}, "u0123456789abcdef0123456789abcdef" );
			}
        }

        // The access-token row is drawn whenever OnGUI gets this far, with or without login.
        GUILayout.BeginHorizontal();

        GUILayout.Label( "User ID : " );

        userID = GUILayout.TextField( userID, GUILayout.Height( 50 ), GUILayout.Width( 100 ) );

        if( GUILayout.Button( "6. Send Access Token", GUILayout.Height( 60 ), GUILayout.Width( Screen.width )))
        {
            SendAccessToken();
        }

        GUILayout.EndHorizontal();
    }

    void SendAccessToken( ) {

        // Nothing is sent while no access token is held.
        if( TridentSDKManager.Instance.accessToken.IsNullOrEmpty())
            return;

        // Parameters from any earlier request are cleared first, so only these three go with
        // USERFLAG_UPDATE.
        ServerRequestManager.Instance.ClearParam();

        ServerRequestManager.Instance.AddParam( EServerRequestParameter.USER_ID, userID );
        ServerRequestManager.Instance.AddParam( EServerRequestParameter.KEY, "access_token" );
        ServerRequestManager.Instance.AddParam( EServerRequestParameter.VALUE, TridentSDKManager.Instance.accessToken );
        
        ServerRequestManager.Instance.RequestAPI( delegate ( bool isSuccess ) {
            SetDialogWidow( "Access Token Update", "isSuccess : " + isSuccess, null );
        }, EServerMethod.USERFLAG_UPDATE );
    }
	#region 버튼 함수들
	/// <summary>
	/// YES answers the SDK's migration handler with AuthMigrateCurrentUserData, and NO with
	/// AuthLoadExistingUserData.
	/// </summary>
	private void OnDataMigrationHandler(Trident.AuthManager.AuthUserDataMigrationHandlerCallbackDelegate dataMigrationHandler) {
		PopupManager.it.Confirm( "!", "MigrateCurrentUserData", "YES", delegate( Hashtable Hashtable ){
			// Migrate Current User Data
			dataMigrationHandler( Trident.AuthUserDataMigrationOption.AuthMigrateCurrentUserData );
		}, "NO", delegate( Hashtable Hashtable ){
			// Load Existing User Data
			dataMigrationHandler( Trident.AuthUserDataMigrationOption.AuthLoadExistingUserData );
		}, PopupType.SystemPopup );
	}

	/// <summary>
	/// YES passes true to the SDK's reset handler, and NO passes false.
	/// </summary>
	private void OnResetGuestHandler(Trident.AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetGuestUserHandler) {
		PopupManager.it.Confirm( "!", "Create New Guest User?", "YES", delegate( Hashtable Hashtable ){
			// Create New Guest
			resetGuestUserHandler(true);
		}, "NO", delegate( Hashtable Hashtable ){
			// Do Not Create New Guest
			resetGuestUserHandler(false);
		}, PopupType.SystemPopup );
	}
	#endregion
}
