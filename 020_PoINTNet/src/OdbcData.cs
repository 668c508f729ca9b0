using System;

namespace PoINT.Net
{
  /// <summary>
  /// This class includes all the Odbc interface data.
  /// </summary>
  [Serializable]
  public sealed class OdbcData
  {
    //Variables
    string m_cmdQuery;
    string m_userId;
    string m_userPassword;

    /// <summary>
    /// OdbcData class constructor.
    /// </summary>
    public OdbcData()
    {
      //Clear the data
      Clear();
    }  // public OdbcData()

    /// <summary>
    /// Clear the data.
    /// </summary>
    private void Clear()
    {
      m_cmdQuery = string.Empty;
      m_userId = string.Empty;
      m_userPassword = string.Empty;
    }  // private void Clear()

    /// <summary>
    /// Copy Odbc data.
    /// </summary>
    /// <param name="odbcData">The Odbc data to copy from.</param>
    public void Copy(OdbcData odbcData)
    {
      //Check if the source data is null
      if (odbcData == null)
      {
        // A null source resets every field to empty instead of keeping the current values, so
        // Copy(null) acts as a reset.
        Clear();
        return;
      }  // if (odbcData == null)

      // Strings are immutable, so sharing references means later changes to the source do not
      // affect this instance.
      m_cmdQuery = odbcData.CmdQuery;
      m_userId = odbcData.UserId;
      m_userPassword = odbcData.UserPassword;
    }  // public void Copy(OdbcData odbcData)

    //Properties
    /// <summary>
    /// The command query of the Odbc interface.
    /// </summary>
    public string CmdQuery
    {
      get { return m_cmdQuery; }
      // Setters accept null, so fields may hold null even though Clear only sets empty strings.
      set { m_cmdQuery = value; }
    }  // public string CmdQuery

    /// <summary>
    /// The user id of the Odbc interface.
    /// </summary>
    public string UserId
    {
      get { return m_userId; }
      set { m_userId = value; }
    }  // public string UserId

    /// <summary>
    /// The user password of the Odbc interface.
    /// </summary>
    public string UserPassword
    {
      get { return m_userPassword; }
      set { m_userPassword = value; }
    }  // public string UserPassword
  }  // public sealed class OdbcData
}  // namespace PoINT.Net
