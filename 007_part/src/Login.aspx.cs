using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PoINT.Net;
using Publisher.Web;
using Resources;

/// <summary>
/// Page for the login to the Publisher NG - Server.
/// </summary>
public partial class Login : System.Web.UI.Page
{
  #region Properties

  /// <summary>
  /// Gets a reference to the default page which contains profile properties
  /// </summary>
  protected new DefaultProfile Profile
  {
    get
    {
      // The cast throws if the configured profile type is not DefaultProfile.
      return (DefaultProfile)this.Context.Profile;
    }
  }

  /// <summary>
  /// Gets the application instance.
  /// </summary>
  /// <value>The application instance.</value>
  protected new ASP.global_asax ApplicationInstance
  {
    get
    {
      // The cast throws if the application class is not the one generated from Global.asax.
      return (ASP.global_asax)this.Context.ApplicationInstance;
    }
  } 

  #endregion

  #region Event-/Callback-Handler

  /// <summary>
  /// Handles the Load event of the Page control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
  protected void Page_Load(object sender, EventArgs e)
  {
    // Load runs before the click handler, including on the login postback. A user who is not yet
    // authenticated therefore has the session disconnected before a new connection is made.
    try
    {
      // Check if user has been authenticated
      if (!HttpContext.Current.User.Identity.IsAuthenticated)
      {
        // Disconnect session
        SetConnection(false);
      }
    }
    catch (Exception ex)
    {
      // Inform about fail
      Reporting.WriteLogEntry("LoginPage", "Setting the connection failed. {0}", ex.Message);
      // Failures here are only logged, and the page still renders so the user can log in.
      Reporting.DebugWriteLogEntry("LoginPage", "Stack Trace:\r\n{0}", ex.StackTrace);
    }
  }

  /// <summary>
  /// Handles the Click event of the ButtonLogin control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
  protected void ButtonLogin_Click(object sender, EventArgs e)
  {
    // First authenticate client
    if (NativeLogin.Authenticate(TextBoxUserName.Text, TextBoxPassword.Text))
    {
      // Authentication success, get the logged on user account
      System.Security.Principal.WindowsIdentity windowsIdentity = NativeLogin.LogonUser(TextBoxUserName.Text, TextBoxPassword.Text);

      // Authenticate can succeed while LogonUser still returns null. That case shows the same
      // invalid-password message as a failed authentication.
      if (windowsIdentity != null)
      {
        try
        {
          // Apply windows principal
          System.Threading.Thread.CurrentPrincipal = new System.Security.Principal.WindowsPrincipal(windowsIdentity);

          // Connect to Publisher NG - Server 
          using (windowsIdentity.Impersonate())
          {
            // The connect runs inside the impersonation scope, so the server connection is opened
            // under the user's Windows account. Leaving the using block reverts the thread to the
            // worker identity before logging and redirecting.
            SetConnection(true);
          }

          // Log success
          Reporting.WriteLogEntry("LoginPage", "Successfully connected user '{0}' to the Publisher NG - Server (SessionID: {1}).", TextBoxUserName.Text, Session.SessionID);

          // Create a new authentication cookie and redirect to the desired page which was originally requested
          FormsAuthentication.RedirectFromLoginPage(windowsIdentity.Name, true);
        }
        catch (PoINT.Net.PublisherException publisherEx)
        {
          // Parse the error code probelsy recieved from the Publisher NG - Server
          LabelBadCredentials.Text = ParseErrorCodeToMessage(publisherEx.ErrorCode);

          // Inform about fail
          Reporting.WriteLogEntry("LoginPage", "Failed to connect user '{0}' to the Publisher NG - Server. {1}", TextBoxUserName.Text, publisherEx.Message);
        }
        catch (Exception ex)
        {
          // Inform about fail
          Reporting.WriteLogEntry("LoginPage", "Failed to impersonate user '{0}'. {1}", TextBoxUserName.Text, ex.Message);
          // This path sets no label text, yet the label is still made visible, showing its
          // previous content.
          Reporting.DebugWriteLogEntry("LoginPage", "Stack Trace:\r\n{0}", ex.StackTrace);
        }
      }
      else
      {
        // Set error message
        LabelBadCredentials.Text = Resource.ErrorInvalidPassword;  
              
        // Inform about fail
        Reporting.WriteLogEntry("LoginPage", "Failed to logon user '{0}' on the server.", TextBoxUserName.Text);
      }
    }
    else
    {
      // Set error message
      LabelBadCredentials.Text = Resource.ErrorInvalidPassword;  

      // Inform about fail
      Reporting.WriteLogEntry("LoginPage", "Failed to authenticate user '{0}'. The client credentials are unknown on the server.", TextBoxUserName.Text);
    }

    // Make sure label is visible at this point.
    LabelBadCredentials.Visible = true;
  } 

  #endregion

  #region Methods

  /// <summary>
  /// Parses the error code of the recieved error into readable message which can
  /// be displayed to the user.
  /// </summary>
  /// <param name="errorCodes">The error codes.</param>
  /// <returns>The message corresponding to the error.</returns>
  private string ParseErrorCodeToMessage(PoINT.Net.Enums.ErrorCodes errorCodes)
  {
    // The message starts from the label's current text, so an error code not listed below leaves
    // whatever the label already shows.
    string message = LabelBadCredentials.Text;

    // Check received error code
    switch (errorCodes)
    {
      case PoINT.Net.Enums.ErrorCodes.Failure:

        // Set message
        message = Resource.ErrorPubFailure;

        break;

      case PoINT.Net.Enums.ErrorCodes.NoSuitableServer:

        // Set message
        message = Resource.ErrorPubNoServer;

        break;

      case PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol:

        // Set message
        message = Resource.ErrorPubIncompatibleProtocol;

        break;

      case PoINT.Net.Enums.ErrorCodes.IdentificationFailed:

        // Set message
        message = Resource.ErrorPubRejected;

        break;

      case PoINT.Net.Enums.ErrorCodes.NoLicense:

        // Set message
        message = Resource.ErrorPubNoLicense;

        break;

      case PoINT.Net.Enums.ErrorCodes.NoPermission:

        // Set message
        message = Resource.ErrorPubLoginNoPermission;

        break;

      // This code gets a fixed English text instead of a localized resource string.
      case PoINT.Net.Enums.ErrorCodes.AccessDenied:

        // Set message
        message = "The access to the server has been denied.";

        break;
    }

    return message;
  }

  /// <summary>
  /// Sets the connection to the Publisher NG - Server.
  /// </summary>
  /// <param name="connect">if set to <c>true</c> [connect].</param>
  private void SetConnection(bool connect)
  {
    // Try to access communication manager
    CommunicationManager communicationManager = (Application["CommunicationManager"] as CommunicationManager);

    // Without a communication manager in application state, both connect and disconnect do
    // nothing, and no error is raised.
    if (communicationManager != null)
    {
      // Get the file manager service instance
      FileManager fileManager = (Application["FileManager"] as FileManager);

      if (connect)
      {
        // Setup connection to the server
        communicationManager.Connect(Session.SessionID, Request.UserHostAddress);

        // The file session is created only after Connect returns. If Connect throws, no file
        // session exists and the exception goes to the caller.
        if (fileManager != null)
        {
          // Setup new session
          fileManager.CreateSession(Session.SessionID);
        }
      }
      else
      {
        // The file session is deleted whether or not the server connection is still open.
        if (fileManager != null)
        {
          // Delete in progress session
          fileManager.DeleteSession(Session.SessionID);
        }

        // Disconnect is called only for a connected session, so repeated page loads by an
        // unauthenticated user do not disconnect twice.
        if (communicationManager.IsConnected(Session.SessionID))
        {
          // Disconnect from server
          communicationManager.Disconnect(Session.SessionID);

          // Log disconnect
          Reporting.WriteLogEntry("LoginPage", "Disconnected session '{0}'.", Session.SessionID);
        }
      }
    }
  } 

  #endregion
}
