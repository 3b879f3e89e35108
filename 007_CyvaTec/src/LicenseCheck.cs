/*
 * Wraps a native licensing library behind a static API: callers stage parameters, proxy settings
 * and a license path in one shared IoData instance, and then Check, Register, UpdateLicenseModules
 * or SetDefaultConfig run a native call under a lock. Each call packs the staged user, command,
 * debug and server parameters into a native input object and invokes the native product function.
 * It then copies the returned info, module and activation-item containers into managed lists and
 * frees both native handles. Staged user, command and license-server parameters are cleared after
 * every call, while ping servers, debug settings, proxy and path persist. Most info getters reach
 * Init through GetInfoList, which runs one local check on first use, and then read the copied info
 * by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace CyvaTec
{
    /// <summary>
    /// Static facade. Every public member works on the single ioData instance, so settings made
    /// from any caller affect all later native calls in the process.
    /// </summary>
    public class LicenseCheck
    {
        /// <summary>
        /// P/Invoke entry points for the native input-parameter, license-data and key/value
        /// container objects, plus helpers that copy a container into managed collections. Where
        /// the code checks a native int return, 0 means success.
        /// </summary>
        internal static class Marshalling
        {
            /// <summary>
            /// call stores the created handle in ioData.inputParams and releases it through
            /// InputParams_Dispose in its finally block.
            /// </summary>
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int InputParams_Create(out IntPtr inputParams);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int InputParams_Dispose(ref IntPtr inputParams);
            /// <summary>
            /// Adds one key/value pair as wide strings. call uses it for every staged parameter and
            /// repeats the same key once for each license server.
            /// </summary>
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int InputParams_AddKeyValue(
                 IntPtr inputParams,
                 [MarshalAs(UnmanagedType.LPWStr)]string key,
                 [MarshalAs(UnmanagedType.LPWStr)]string val);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int LicenseData_Dispose(ref IntPtr licenseData);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int LicenseData_GetInfo(IntPtr licenseData,
                out IntPtr container);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int LicenseData_GetModules(IntPtr licenseData,
                out IntPtr container);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int LicenseData_GetActivationItemCount(IntPtr licenseData);
            /// <summary>
            /// Fills outUniqueId, whose capacity goes in through inOutUniqueIdSize, and returns the
            /// item's attributes as a container handle. call treats a return of 0 as success and
            /// skips the item otherwise.
            /// </summary>
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int LicenseData_GetActivationItem(IntPtr licenseData, int index,
                [MarshalAs(UnmanagedType.LPWStr)]StringBuilder outUniqueId, ref int inOutUniqueIdSize,
                out IntPtr container);
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int Container_GetCount(
                IntPtr container);
            /// <summary>
            /// Copies the key and value at index into caller-allocated buffers. The sizes go in as
            /// the buffer capacities and are passed by ref.
            /// </summary>
            [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            public static extern int Container_GetKeyValue(IntPtr container, int index,
                [MarshalAs(UnmanagedType.LPWStr)]StringBuilder outKey, ref int inOutKeySize,
                [MarshalAs(UnmanagedType.LPWStr)]StringBuilder outVal, ref int inOutValSize);
            /// <summary>
            /// Reads Container_GetCount and fetches each entry into fresh buffers sized to the
            /// LicenseConstants maximum lengths. Entries whose fetch returns non-zero are left out
            /// without notice, and duplicate keys are kept in order. A count of 0 or less yields an
            /// empty list.
            /// </summary>
            public static List<KeyValuePair<string, string>> GetContainerList(IntPtr container)
            {
                List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();
                int count = Container_GetCount(container);
                for (int i = 0; i < count; i++)
                {
                    // The sizes are reset for every entry because they are passed by ref and the
                    // previous fetch may have changed them.
                    int keyCount = LicenseConstants.LIC_MAX_STR_KEY_LEN;
                    StringBuilder key = new StringBuilder(keyCount);
                    int valCount = LicenseConstants.LIC_MAX_STR_VAL_LEN;
                    StringBuilder val = new StringBuilder(valCount);
                    if (Container_GetKeyValue(container, i, key, ref keyCount, val, ref valCount) == 0)
                    {
                        res.Add(new KeyValuePair<string, string>(key.ToString(), val.ToString()));
                    }
                }
                return res;
            }
            /// <summary>
            /// Builds on GetContainerList. When a key repeats, the indexer assignment lets the last
            /// value win: entries (a,1) and (a,2) give a=2.
            /// </summary>
            public static Dictionary<string, string> GetContainerDict(IntPtr container)
            {
                var list = GetContainerList(container);
                var dict = new Dictionary<string, string>();
                foreach (var element in list)
                {
                    dict[element.Key] = element.Value;
                }
                return dict;
            }
        }

        public const string DLL_PATH = "LicenseCheck.dll";
        public const string DLL_NAME = "LicenseCheck";

        /// <summary>
        /// Mutable state behind the static API. It holds staged inputs for the next native call,
        /// results copied from the last call, proxy settings, the native handles in use and a
        /// bounded list of caught exceptions. The native handles are created and disposed only
        /// inside call, under ioLock.
        /// </summary>
        private class IoData
        {
            /// <summary>
            /// Seeds the proxy fields from the system default proxy. Field initializers run before
            /// this body, so exceptions already exists if detection fails.
            /// </summary>
            public IoData()
            {
                DetectProxy();
            }

            /// <summary>
            /// status starts as NotChecked, which together with _initCount lets Init run one
            /// implicit check. lastError starts as Ok and afterwards receives the same value as
            /// status after each native call.
            /// </summary>
            public LicenseStatus status = LicenseStatus.LicenseStatus_NotChecked;
            public LicenseStatus lastError = LicenseStatus.LicenseStatus_Ok;
            public string licenseFilePath;
            /// <summary>
            /// userParameters, commandParameters and aditionalLicenseServers are emptied after
            /// every call. debugParameters and aditionalPingServers are not, so they apply to every
            /// later call until replaced.
            /// </summary>
            public readonly Dictionary<string, string> userParameters = new Dictionary<string, string>();
            public readonly Dictionary<string,string> commandParameters = new Dictionary<string,string>();
            public readonly Dictionary<string, string> debugParameters = new Dictionary<string, string>();
            public readonly List<string> aditionalLicenseServers = new List<string>();
            public readonly List<string> aditionalPingServers = new List<string>();
            /// <summary>
            /// Results of the last call. call replaces each list reference as a whole instead of
            /// editing the list, so a list handed out earlier is not changed by a later call.
            /// </summary>
            public volatile List<KeyValuePair<string, string>> info = new List<KeyValuePair<string, string>>();
            public volatile List<ActivationItem> activationItems = new List<ActivationItem>();
            public volatile List<KeyValuePair<string, string>> moduleInfos = new List<KeyValuePair<string, string>>();
            /// <summary>
            /// Proxy settings passed to every native product function. DetectProxy and SetProxy are
            /// the writers.
            /// </summary>
            public volatile string proxyHost;
            public volatile int proxyPort;
            public volatile string proxyUser;
            public volatile string proxyPass;
            public volatile ProxyType proxyType;
            /// <summary>
            /// Native handles live for the duration of one call. inputParams is created at its
            /// start, and publicLicenseData is set by the native function through its out
            /// parameter. Both are disposed in the finally block.
            /// </summary>
            public IntPtr inputParams = IntPtr.Zero;
            public IntPtr publicLicenseData = IntPtr.Zero;
            public readonly object ioLock = new object();
            /// <summary>
            /// Holds exceptions caught during calls and proxy detection. OnLogLicenseDllCallEnd
            /// reports and drains it, and call caps it at 21 entries.
            /// </summary>
            public readonly List<Exception> exceptions = new List<Exception>();

            /// <summary>
            /// Runs one native operation. It builds the input object from the staged parameters,
            /// lets callAction invoke the native function that sets publicLicenseData, copies info,
            /// modules and activation items out of the result, and frees both handles. Returns the
            /// native status, or NotChecked when an exception was caught; exceptions are stored,
            /// not thrown.
            /// </summary>
            public LicenseStatus call(Func<IoData, LicenseStatus> callAction)
            {
                LicenseStatus ret = LicenseStatus.LicenseStatus_NotChecked;
                lock (ioLock)
                {
                    try
                    {
                        Marshalling.InputParams_Create(out inputParams);
                        // Defaults the command to check when the caller staged none. Because
                        // commandParameters is cleared in finally, every call without an explicit
                        // cmd becomes a check.
                        if (!this.commandParameters.ContainsKey("cmd"))
                        {
                            this.commandParameters["cmd"] = "check";
                        }
                        foreach (var param in userParameters)
                        {
                            Marshalling.InputParams_AddKeyValue(inputParams, param.Key, param.Value);
                        }
                        // Every additional license server is sent under the same key, giving one
                        // entry per server.
                        foreach (var serv in aditionalLicenseServers)
                        {
                            Marshalling.InputParams_AddKeyValue(inputParams,LicenseConstants.Key_LicenseServer, serv);
                        }
                        // Ping servers get their index appended to the key so each has its own
                        // entry; the second server goes under Key_PingServer + 1.
                        for (int i = 0; i < aditionalPingServers.Count; ++i)
                        {
                            Marshalling.InputParams_AddKeyValue(inputParams, LicenseConstants.Key_PingServer + i, aditionalPingServers[i]);
                        }
                        // Union on KeyValuePair removes only pairs whose key and value are both
                        // equal. A key present in both dictionaries with different values is
                        // therefore sent twice, command value first.
                        foreach (var ioParam in commandParameters.Union(debugParameters))
                        {
                            Marshalling.InputParams_AddKeyValue(inputParams, ioParam.Key, ioParam.Value);
                        }
                        // status and lastError are assigned before the result is read, so they
                        // hold the native result even if reading the containers afterwards throws.
                        status = callAction(this);
                        lastError = status;
                        var licData = IntPtr.Zero;
                        Marshalling.LicenseData_GetInfo(publicLicenseData, out licData);
                        this.info = Marshalling.GetContainerList(licData);
                        var licModules = IntPtr.Zero;
                        Marshalling.LicenseData_GetModules(publicLicenseData, out licModules);
                        this.moduleInfos = Marshalling.GetContainerList(licModules);
                        // Items are collected into a new list and assigned once at the end, so
                        // readers of activationItems see either the old list or the complete new
                        // one.
                        List<ActivationItem> newActivationItems = new List<ActivationItem>();
                        int actItemCount = Marshalling.LicenseData_GetActivationItemCount(publicLicenseData);
                        for (int actItemIdx = 0; actItemIdx < actItemCount; ++actItemIdx)
                        {
                            // The id buffer is sized to LIC_MAX_STR_VAL_LEN. An item whose fetch
                            // returns non-zero is skipped.
                            int actItemIdSize = LicenseConstants.LIC_MAX_STR_VAL_LEN;
                            StringBuilder actItemId = new StringBuilder(actItemIdSize);
                            IntPtr actInfo = IntPtr.Zero;
                            if (Marshalling.LicenseData_GetActivationItem(publicLicenseData, actItemIdx, actItemId, ref actItemIdSize, out actInfo) == 0)
                            {
                                Dictionary<string, string> lists = Marshalling.GetContainerDict(actInfo);
                                newActivationItems.Add(new ActivationItem(actItemId.ToString(), lists));
                            }
                        }
                        this.activationItems = newActivationItems;
                        ret = status;
                    }
                    catch (Exception exc)
                    {
                        // Keeps the list bounded. With 21 entries the oldest is removed before the
                        // new one is added, so the list never exceeds 21.
                        if (exceptions.Count > 20)
                        {
                            exceptions.RemoveAt(0);
                        }
                        exceptions.Add(exc);
                    }
                    finally
                    {
                        // Staged per-call inputs are dropped whether or not the call succeeded, so
                        // callers must stage them again before each call.
                        userParameters.Clear();
                        commandParameters.Clear();
                        aditionalLicenseServers.Clear();
                        // Disposal errors are swallowed so that a failure freeing one handle
                        // neither stops the other from being freed nor replaces the result.
                        try
                        {
                            Marshalling.InputParams_Dispose(ref inputParams);
                        }
                        catch (Exception) { }
                        try
                        {
                            Marshalling.LicenseData_Dispose(ref publicLicenseData);
                        }
                        catch (Exception) { }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Resets the proxy to AutoDetect with empty host and credentials and port 0, then
            /// tries to read a concrete WebProxy from WebRequest.DefaultWebProxy. proxyType stays
            /// AutoDetect even when a host is found.
            /// </summary>
            public void DetectProxy()
            {
                proxyType = ProxyType.ProxyType_AutoDetect;
                proxyHost = "";
                proxyPort = 0;
                proxyUser = "";
                proxyPass = "";
                try
                {
                    var rawProxy = System.Net.WebRequest.DefaultWebProxy;
                    var proxy = rawProxy as System.Net.WebProxy;
                    // When the default proxy is a wrapper rather than a WebProxy, reflection reads
                    // its non-public WebProxy property. If that property is absent or the default
                    // proxy is null, the resulting exception is caught and recorded, and the reset
                    // values remain.
                    if (proxy == null)
                    {
                        var p = rawProxy.GetType().GetProperty("WebProxy", BindingFlags.Instance | BindingFlags.NonPublic);
                        proxy = (System.Net.WebProxy)p.GetValue(rawProxy, null);
                    }
                    // Only a proxy with a non-empty host is taken over. Credentials are copied
                    // only when they are a NetworkCredential; other credential types leave user
                    // and password empty.
                    if (proxy != null && proxy.Address != null && !string.IsNullOrEmpty(proxy.Address.Host))
                    {
                        this.proxyHost = proxy.Address.Host;
                        this.proxyPort = proxy.Address.Port;
                        if (proxy.Credentials != null && proxy.Credentials is System.Net.NetworkCredential)
                        {
                            System.Net.NetworkCredential c = proxy.Credentials as System.Net.NetworkCredential;
                            this.proxyUser = c.UserName;
                            this.proxyPass = c.Password;
                        }
                    }
                }
                catch (Exception exc)
                {
                    if (exceptions != null)
                    {
                        exceptions.Add(exc);
                    }
                }
            }
        }


        /// <summary>
        /// Single shared state for all static members. The type initializer creates it, which also
        /// runs proxy detection.
        /// </summary>
        private static readonly IoData ioData = new IoData();

        #region Logging
        /// <summary>
        /// Handlers receive message, event type and exception. The On* wrappers below swallow any
        /// exception a handler throws.
        /// </summary>
        public static event LogLicenseEvent LogLicense;
        public static event LogLicenseEvent NativeDllCallStarted;
        public static event LogLicenseEvent NativeDllCallEnded;

        /// <summary>
        /// Raises NativeDllCallStarted when it has subscribers. A handler exception is caught, so
        /// logging cannot break a license call.
        /// </summary>
        private static void OnNativeDllCallStarted(string message, LogLicenseEventType eventType, Exception ex)
        {
            try
            {
                if (NativeDllCallStarted != null)
                {
                    NativeDllCallStarted(message, eventType, ex);
                }
            }
            catch (Exception) { }
        }
        private static void OnNativeDllCallEnded(string message, LogLicenseEventType eventType, Exception ex)
        {
            try
            {
                if (NativeDllCallEnded != null)
                {
                    NativeDllCallEnded(message, eventType, ex);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Internal, so it can be raised from elsewhere in the assembly. Handler exceptions are
        /// swallowed as in the other wrappers.
        /// </summary>
        internal static void OnLogLicense(string message, LogLicenseEventType eventType, Exception ex)
        {
            try
            {
                if (LogLicense != null)
                {
                    LogLicense(message, eventType, ex);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Formats each pair as {key: k, val: v} followed by a newline. An empty dictionary gives
        /// an empty string.
        /// </summary>
        private static string PrintToString(Dictionary<string, string> values)
        {
            var builder = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
            {
                builder.Append("{key: ");
                builder.Append(kv.Key);
                builder.Append(", val: ");
                builder.Append(kv.Value);
                builder.Append("}\n");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds the start message from the proxy, the license path and the staged user and
        /// command parameters, with the password masked as *. It sends the message to both
        /// LogLicense and NativeDllCallStarted, and must run before call clears the staged
        /// parameters.
        /// </summary>
        private static void OnLogLicenseDllCall(string message)
        {
            // The OrDefault proxy getters read the info list through Init. During the first Init
            // this does not recurse, because _initCount is already 1.
            message += string.Format("\nProxy= {0}:{1} user:{2}, pass:{3} type: {4}", ProxyHostOrDefault, ProxyPortOrDefault, ProxyUsernameOrDefault, "*", ProxyType);
            message += string.Format("\nLicensePath= {0}", LicensePath);
            message += string.Format("\nUser Parameters= {{ {0} }}", PrintToString(ioData.userParameters));
            message += string.Format("\nCommand= {{ {0} }}", PrintToString(ioData.commandParameters));
            OnLogLicense(message, LogLicenseEventType.Info, null);
            OnNativeDllCallStarted(message, LogLicenseEventType.Info, null);
        }
        /// <summary>
        /// Reports every exception gathered during the call as a separate Error event carrying the
        /// end message. It then clears the list and raises NativeDllCallEnded.
        /// </summary>
        private static void OnLogLicenseDllCallEnd(string message)
        {
            foreach (Exception exc in ioData.exceptions)
            {
                OnLogLicense(message, LogLicenseEventType.Error, exc);
            }
            ioData.exceptions.Clear();
            OnNativeDllCallEnded(message, LogLicenseEventType.Info, null);
        }

        /// <summary>
        /// Sets the logging.
        /// </summary>
        /// <param name="toConsole">true to log into console</param>
        /// <param name="logFile">path of the log file</param>
        public static void SetLogging(bool toConsole, string logFile)
        {
            // Existing debug parameters are cleared first, so a call with an empty logFile leaves
            // only the flags entry.
            DisableLogging();
            if(!string.IsNullOrEmpty(logFile))
            {
                try
                {
                    // A bare file name gives an empty directory name, which makes CreateDirectory
                    // throw. The error is logged and the path is still stored.
                    string dirName = System.IO.Path.GetDirectoryName(logFile);
                    Directory.CreateDirectory(dirName);
                }
                catch (Exception exc)
                {
                    OnLogLicense("LicenseCheck.SetLogging Cannot init logging environment", LogLicenseEventType.Error, exc);
                }
                ioData.debugParameters[LicenseConstants.Key_LogFilePath] = logFile;
            }
            ioData.debugParameters[LicenseConstants.Key_LogFlags] = "0";
        }

        /// <summary>
        /// Disables the logging.
        /// </summary>
        public static void DisableLogging()
        {
            // Debug parameters are the staged inputs that call does not clear, so logging stays
            // configured until this runs.
            ioData.debugParameters.Clear();
        }
        #endregion

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="val">The val.</param>
        public static bool SetParam(string key, string val)
        {
            // A null key is rejected with false, while a null value is accepted. The pair is sent
            // only with the next native call and then discarded, whatever that call's outcome.
            bool ret = false;
            if(key != null)
            {
                ioData.userParameters[key] = val;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Gets the list of module information.
        /// </summary>
        /// <returns>list of module info</returns>
        public static List<KeyValuePair<string, string>> GetModuleInfosList()
        {
            // Init may run the first native check here. The stored list itself is returned, not a
            // copy.
            Init();
            return ioData.moduleInfos;
        }

        /// <summary>
        /// Gets the list of ActivationItems
        /// </summary>
        /// <returns>list of activation items</returns>
        public static List<ActivationItem> GetActivationItems()
        {
            Init();
            return ioData.activationItems;
        }

        /// <summary>
        /// Gets the list of Info.
        /// </summary>
        /// <returns>full list of information</returns>
        public static List<KeyValuePair<string, string>> GetInfoList()
        {
            Init();
            return ioData.info;
        }
        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>value or null if info for key is not found</returns>
        public static string GetInfo(string key)
        {
            // Passes null as the default, so a missing key yields null.
            return GetInfo(key, null);
        }
        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">value to be retutned if key was not found</param>
        /// <returns>value, or defaultValue if key was not found</returns>
        public static string GetInfo(string key, string defaultValue)
        {
            // Does a linear search for the first pair with the key. With no match, FirstOrDefault
            // yields a pair with a null key, which cannot equal the non-null key, so defaultValue
            // is returned. A null key returns defaultValue without reaching Init.
            string val = defaultValue;
            if (key != null)
            {
                KeyValuePair<string, string> info = GetInfoList().FirstOrDefault(t => t.Key == key);
                if (info.Key == key)
                {
                    val = info.Value;
                }
            }
            return val;
        }
        /// <summary>
        /// Parses the info value with the exact pattern yyyyMMddTHHmmss. AssumeUniversal treats it
        /// as UTC, and without AdjustToUniversal the parsed result is converted to local time. A
        /// missing or unparsable value gives null.
        /// </summary>
        protected static DateTime? GetDate(string infoId)
        {
            DateTime res;
            string nextOnlineActivation = GetInfo(infoId);
            if (nextOnlineActivation != null)
            {
                CultureInfo peculiarInfo = new CultureInfo("de-de");
                if (DateTime.TryParseExact(nextOnlineActivation, "yyyyMMddTHHmmss", peculiarInfo, System.Globalization.DateTimeStyles.AssumeUniversal, out res))
                {
                    return res;
                }
            }
            return null;
        }
        protected static int GetNumber(string infoId)
        {
            return GetNumber(infoId, -1);
        }
        /// <summary>
        /// Returns defaultValue only when the key is absent. A present but non-numeric value makes
        /// int.TryParse write 0 into val. With default -1, a missing key gives -1 and a value of
        /// abc gives 0.
        /// </summary>
        protected static int GetNumber(string infoId, int defaultValue)
        {
            int val = defaultValue;
            string strVal = GetInfo(infoId);
            if (strVal != null)
            {
                int.TryParse(strVal, out val);
            }
            return val;
        }
        /// <summary>
        /// Gets the last LicenseStatus if you call Check/Register/GetModules
        /// LicenseCheck.Init() call is implicit.
        /// </summary>
        /// <returns></returns>
        public static LicenseStatus GetLastStatus()
        {
            // call assigns status and lastError the same value, so this and GetLastError differ
            // only while no native call has reached its product function; status is then
            // NotChecked and lastError Ok.
            Init();
            OnLogLicense("LicenseCheck.GetLastStatus = " + ioData.status, LogLicenseEventType.Info, null);
            return ioData.status;
        }
        /// <summary>
        /// Gets the last LicenseStatus if you call Check/Register/GetModules
        /// LicenseCheck.Init() call is implicit.
        /// </summary>
        /// <returns></returns>
        public static LicenseStatus GetLastError()
        {
            Init();
            // Same timing as GetLastStatus. The value is logged before it is returned.
            OnLogLicense("LicenseCheck.GetLastError = " + ioData.lastError, LogLicenseEventType.Info, null);
            return ioData.lastError;
        }

        #region Internal functions - handle with care
        /// <summary>
        /// Limits Init to one implicit check per process. This holds even when that check leaves
        /// status NotChecked, for example when the native call throws before the product function
        /// runs.
        /// </summary>
        static int _initCount = 0;

        /// <summary>
        /// Runs a local-only check the first time an info getter is used before any other call has
        /// set status. The counter is incremented before Check, so getters reached from the logging
        /// code inside Check do not start a second check.
        /// </summary>
        private static LicenseStatus Init()
        {
            if (ioData.status == LicenseStatus.LicenseStatus_NotChecked && _initCount < 1)
            {
                ++_initCount;
                OnLogLicense("LicenseCheck.Init() started", LogLicenseEventType.Info, null);
                Check(false, true);
                OnLogLicense("LicenseCheck.Init() ended", LogLicenseEventType.Info, null);
            }
            return ioData.status;
        }

        /// <summary>
        /// Stages one returnActivationItem&lt;n&gt; entry per id, with n counting from 0, plus cmd
        /// deactivate, and forces an online check. Empty ids are logged but still sent. An empty
        /// list does only a local check, and a null list returns ErrorInternal without a native
        /// call.
        /// </summary>
        internal static LicenseStatus ReturnActivationItems(List<string> activationItems)
        {
            LicenseStatus status = LicenseStatus.LicenseStatus_ErrorInternal;
            if (activationItems == null)
            {
                OnLogLicense("LicenseCheck.ReturnActivationItems(null)", LogLicenseEventType.Error, null);
            }
            else
            {
                // Clearing first drops any command staged earlier, so only this deactivation is
                // sent.
                ioData.commandParameters.Clear();
                if (activationItems.Count > 0)
                {
                    int idx = 0;
                    foreach(string actItem in activationItems)
                    {
                        if (string.IsNullOrEmpty(actItem))
                        {
                            OnLogLicense("LicenseCheck.ReturnActivationItems null or empty activationItem index:" + idx, LogLicenseEventType.Error, null);
                        }
                        ioData.commandParameters["returnActivationItem" + idx] = actItem;
                        ++idx;
                    }
                    ioData.commandParameters["cmd"] = "deactivate";
                    status = Check(true, false);
                }
                else
                {
                    OnLogLicense("LicenseCheck.ReturnActivationItems(empty activation item list)", LogLicenseEventType.Info, null);
                    status = Check(false, true); //just do local check if there's nothing to return
                }
            }
            return status;
        }

        internal static LicenseStatus ReturnAllActivationItems()
        {
            // Distinct removes repeated ids. GetActivationItems may first run the implicit Init
            // check.
            List<string> activationItems = (from a in GetActivationItems() select a.ActivationItemId).Distinct().ToList();
            return ReturnActivationItems(activationItems);
        }

        internal static LicenseStatus TakeActivationItems(List<string> modules)
        {
            return TakeActivationItems(modules, null);
        }

        /// <summary>
        /// Stages one takeActivationItem&lt;n&gt; entry per distinct module plus cmd activate;
        /// modules A, B, A give takeActivationItem0=A and takeActivationItem1=B. Without a license
        /// key this forces an online check, and with one it runs Register. A null or empty list
        /// logs an error and returns ErrorInternal.
        /// </summary>
        internal static LicenseStatus TakeActivationItems(List<string> modules, string licenseKey)
        {
            LicenseStatus status = LicenseStatus.LicenseStatus_ErrorInternal;
            if (modules != null && modules.Count > 0)
            {
                ioData.commandParameters.Clear();
                int moduleIdx = 0;
                foreach (string m in modules.Distinct())
                {
                    ioData.commandParameters["takeActivationItem" + moduleIdx] = m;
                    ++moduleIdx;
                }
                ioData.commandParameters["cmd"] = "activate";
                if (licenseKey == null)
                {
                    status = Check(true, false);
                }
                else
                {
                    status = Register(licenseKey);
                }
            }
            else
            {
                OnLogLicense("LicenseCheck.TakeActivationItems modules=null", LogLicenseEventType.Error, null);
            }
            return status;
        }
        /// <summary>
        /// Maps the two flags to the native tri-state: 1 forces an online check, -1 prevents it,
        /// and 0 sets neither. When both flags are true, prevent wins. Returns ioData.status, which
        /// keeps its previous value if call caught an exception before the product function ran.
        /// </summary>
        internal static LicenseStatus Check(bool forceInternetCheck, bool preventInternetCheck)
        {
            int internetCheck = 0;
            if (forceInternetCheck)
            {
                internetCheck = 1;
            }
            if (preventInternetCheck)
            {
                internetCheck = -1;
            }
            // cmd is read only for the log line. <default> means none is staged, and call will add
            // check.
            var cmd = ioData.commandParameters.ContainsKey("cmd") ? ioData.commandParameters["cmd"] : "<default>";
            OnLogLicenseDllCall("LicenseCheck.DLL.Check started (forceInternetCheck=" + forceInternetCheck + ", cmd="+cmd+")");
            // The product function writes its result handle straight into io.publicLicenseData,
            // which call reads once the lambda returns.
            ioData.call(io =>
            {
                LicenseStatus stat = ProductCheck(
                    internetCheck,
                    io.licenseFilePath,
                    io.proxyHost,
                    io.proxyPort,
                    io.proxyUser,
                    io.proxyPass,
                    io.proxyType,
                    io.inputParams,
                    out io.publicLicenseData);
                return stat;
            });
            OnLogLicenseDllCallEnd("LicenseCheck.DLL.Check ended");
            return ioData.status;
        }

        /// <summary>
        /// Same flow as Check but through ProductRegister with the serial, which is marshalled as
        /// an ANSI string while the other strings are wide.
        /// </summary>
        internal static LicenseStatus Register(string serial)
        {
            var cmd = ioData.commandParameters.ContainsKey("cmd") ? ioData.commandParameters["cmd"] : "<default>";
            OnLogLicenseDllCall("LicenseCheck.DLL.Register started (cmd=" + cmd + ")");
            ioData.call(io =>
            {
                LicenseStatus stat = ProductRegister(
                    serial,
                    io.licenseFilePath,
                    io.proxyHost,
                    io.proxyPort,
                    io.proxyUser,
                    io.proxyPass,
                    io.proxyType,
                    io.inputParams,
                    out io.publicLicenseData);
                return stat;
            });
            OnLogLicenseDllCallEnd("LicenseCheck.DLL.Register ended");

            return ioData.status;
        }

        internal static void UpdateLicenseModules()
        {
            // Uses the serial currently reported in the info list, which may run the implicit Init
            // check. The serial is null if the info has no _serialKey entry.
            UpdateLicenseModules(LicenseKey);
        }
        internal static void UpdateLicenseModules(string serial)
        {
            var cmd = ioData.commandParameters.ContainsKey("cmd") ? ioData.commandParameters["cmd"] : "<default>";
            OnLogLicenseDllCall("LicenseCheck.DLL.GetModules started (cmd="+cmd+")");
            // The native return value is discarded and io.status is returned instead. status and
            // lastError therefore keep the previous call's result while info, modules and
            // activation items are refreshed.
            ioData.call(io =>
            {
                ProductGetModules(
                    serial,
                    io.licenseFilePath,
                    io.proxyHost,
                    io.proxyPort,
                    io.proxyUser,
                    io.proxyPass,
                    io.proxyType,
                    io.inputParams,
                    out io.publicLicenseData);
                return io.status;
            });
            OnLogLicenseDllCallEnd("LicenseCheck.DLL.GetModules ended");
        }

        internal static void SetDefaultConfig(Dictionary<string, string> configuration)
        {
            // Copies every entry with a non-empty key and non-null value into the user parameters
            // and sends them through ProductSetDefaults. Staged commands are cleared first, so cmd
            // defaults to check. Status is handled as in UpdateLicenseModules. A null
            // configuration makes no native call and raises only the end events.
            if (configuration != null)
            {
                ioData.commandParameters.Clear();
                // This is read after the clear, so the logged cmd is always <default>.
                var cmd = ioData.commandParameters.ContainsKey("cmd") ? ioData.commandParameters["cmd"] : "<default>";
                OnLogLicenseDllCall("LicenseCheck.DLL.SetDefaultConfig started (cmd=" + cmd + ")");
                foreach (KeyValuePair<string, string> kv in configuration)
                {
                    if(!string.IsNullOrEmpty(kv.Key) && kv.Value != null)
                    {
                        ioData.userParameters[kv.Key] = kv.Value;
                    }
                }
                ioData.call(io =>
                {
                    ProductSetDefaults(
                        io.licenseFilePath,
                        io.proxyHost,
                        io.proxyPort,
                        io.proxyUser,
                        io.proxyPass,
                        io.proxyType,
                        io.inputParams,
                        out io.publicLicenseData);
                    return io.status;
                });
                OnLogLicenseDllCallEnd("LicenseCheck.DLL.SetDefaultConfig ended");
            }
            else
            {
                OnLogLicenseDllCallEnd("LicenseCheck.DLL.SetDefaultConfig - invalid param");
            }
        }
        #endregion

        #region Proxy configuration
        /// <summary>
        /// Gets the Proxy host
        /// </summary>
        /// <returns>proxy host</returns>
        public static string ProxyHost
        {
            // Reads the proxy host that the native side reports in the info list, or empty when
            // none is reported. The OrDefault variant falls back to the host held in ioData.
            get { return GetInfo("_proxyHost", string.Empty); }
        }
        public static string ProxyHostOrDefault
        {
            get { return GetInfo("_proxyHost", ioData.proxyHost); }
        }
        /// <summary>
        /// Gets the Proxy username
        /// </summary>
        /// <returns>proxy username</returns>
        public static string ProxyUsername
        {
            get { return GetInfo("_proxyUsername", string.Empty); }
        }
        public static string ProxyUsernameOrDefault
        {
            get { return GetInfo("_proxyUsername", ioData.proxyUser); }
        }
        /// <summary>
        /// Gets the Proxy password
        /// </summary>
        /// <returns>proxy password</returns>
        public static string ProxyPassword
        {
            get { return GetInfo("_proxyPassword", string.Empty); }
        }
        public static string ProxyPasswordOrDefault
        {
            get { return GetInfo("_proxyPassword", ioData.proxyPass); }
        }
        /// <summary>
        /// Gets the Proxy port
        /// </summary>
        /// <returns>proxy port</returns>
        public static int ProxyPort
        {
            // Parsed through GetNumber, so both a missing entry and a non-numeric one give 0.
            get { return GetNumber("_proxyPort", 0); }
        }
        public static int ProxyPortOrDefault
        {
            // A missing _proxyPort falls back to ioData.proxyPort. A non-numeric one still gives
            // 0, as GetNumber does.
            get { return GetNumber("_proxyPort", ioData.proxyPort); }
        }
        /// <summary>
        /// Gets the Proxy type
        /// </summary>
        /// <returns>proxy type</returns>
        public static ProxyType ProxyType
        {
            // Not read from info. Returns the type held in ioData, which DetectProxy sets to
            // AutoDetect.
            get { return ioData.proxyType; }
        }
        /// <summary>
        /// Sets the proxy.
        /// </summary>
        /// <param name="proxyHost">The proxy host.</param>
        /// <param name="proxyPort">The proxy port.</param>
        /// <param name="proxyUsername">The proxy username.</param>
        /// <param name="proxyPassword">The proxy password.</param>
        public static void SetProxy(string proxyHost, int proxyPort, string proxyUsername, string proxyPassword, ProxyType proxyType)
        {
            // AutoDetect ignores the other arguments and reruns DetectProxy. Any other type stores
            // the given values, with null strings replaced by empty ones. The port is stored as
            // given.
            if (proxyType == ProxyType.ProxyType_AutoDetect)
            {
                ioData.DetectProxy();
            }
            else
            {
                ioData.proxyHost = proxyHost;
                ioData.proxyUser = proxyUsername;
                ioData.proxyPass = proxyPassword;
                ioData.proxyPort = proxyPort;
                ioData.proxyType = proxyType;
                if (ioData.proxyHost == null)
                {
                    ioData.proxyHost = "";
                }
                if (ioData.proxyUser == null)
                {
                    ioData.proxyUser = "";
                }
                if (ioData.proxyPass == null)
                {
                    ioData.proxyPass = "";
                }
            }
        }
        #endregion

        #region LicensePath related
        /// <summary>
        /// Gets or sets the license path.
        /// </summary>
        /// <value>
        /// The license path.
        /// </value>
        public static string LicensePath
        {
            // Passed unchanged to every native product function and kept across calls. A null path
            // reaches native code as a null pointer.
            get { return ioData.licenseFilePath; }
            set
            {
                ioData.licenseFilePath = value;
            }
        }
        #endregion

        /// <summary>
        /// Sets the license servers.
        /// </summary>
        /// <param name="licenseServers">The license servers.</param>
        public static void SetLicenseServers(List<string> licenseServers)
        {
            // Replaces the list with the distinct servers, and a null list throws from Distinct.
            // These servers are cleared after the next call, so they apply only to that call.
            ioData.aditionalLicenseServers.Clear();
            ioData.aditionalLicenseServers.AddRange(licenseServers.Distinct());
        }
        public static List<string> GetLicenseServers()
        {
            // Returns the values reported under Key_LicenseServer, in info order. Reading the info
            // may run the implicit Init check.
            return GetInfoList()
                .Where(kv => kv.Key == LicenseConstants.Key_LicenseServer)
                .Select(kv => kv.Value)
                .ToList();
        }
        /// <summary>
        /// Sets the ping servers.
        /// </summary>
        /// <param name="pingServers">The ping servers.</param>
        public static void SetPingServers(List<string> pingServers)
        {
            // Unlike license servers, ping servers are not cleared by call, so they are sent with
            // every call until replaced. Dropping duplicates also sets the indices appended to
            // their keys.
            ioData.aditionalPingServers.Clear();
            ioData.aditionalPingServers.AddRange(pingServers.Distinct());
        }
        /// <summary>
        /// Gets the registered ping servers
        /// </summary>
        public static List<string> GetPingServers()
        {
            // Matches only entries whose key equals Key_PingServer exactly, without the index
            // suffix used when sending.
            return GetInfoList()
                .Where(kv => kv.Key == LicenseConstants.Key_PingServer)
                .Select(kv => kv.Value)
                .ToList();
        }

        
        /// <summary>
        /// The native product functions share the same trailing arguments: path, proxy settings,
        /// the input parameter handle, and an out handle to the result data that call later reads
        /// and disposes.
        /// </summary>
        [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern LicenseStatus ProductRegister(
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPWStr)] string licenseFilePath,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyAddress,
            [MarshalAs(UnmanagedType.I4)] int proxyPort,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyUser,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyPass,
            ProxyType proxyType,
            IntPtr inputParams,
            out IntPtr licenseData);

        /// <summary>
        /// forceInternetCheck carries the tri-state built in Check: 1, 0 or -1.
        /// </summary>
        [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern LicenseStatus ProductCheck(
            [MarshalAs(UnmanagedType.I4)] int forceInternetCheck,
            [MarshalAs(UnmanagedType.LPWStr)] string licenseFilePath,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyAddress,
            [MarshalAs(UnmanagedType.I4)] int proxyPort,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyUser,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyPass,
            ProxyType proxyType,
            IntPtr inputParams,
            out IntPtr licenseData);

        [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern LicenseStatus ProductGetModules(
            [MarshalAs(UnmanagedType.LPStr)] string serial,
            [MarshalAs(UnmanagedType.LPWStr)] string licenseFilePath,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyAddress,
            [MarshalAs(UnmanagedType.I4)] int proxyPort,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyUser,
            [MarshalAs(UnmanagedType.LPWStr)] string proxyPass,
            ProxyType proxyType,
            IntPtr inputParams,
            out IntPtr licenseData);

        /// <summary>
        /// Takes no serial; its settings arrive only through inputParams.
        /// </summary>
        [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern LicenseStatus ProductSetDefaults(
                    [MarshalAs(UnmanagedType.LPWStr)] string licenseFilePath,
                    [MarshalAs(UnmanagedType.LPWStr)] string proxyAddress,
                    [MarshalAs(UnmanagedType.I4)] int proxyPort,
                    [MarshalAs(UnmanagedType.LPWStr)] string proxyUser,
                    [MarshalAs(UnmanagedType.LPWStr)] string proxyPass,
                    ProxyType proxyType,
                    IntPtr inputParams,
                    out IntPtr licenseData);

        [DllImport(DLL_PATH, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int ProductVersion();

        /// <summary>
        /// Gets the dynamic library version.
        /// </summary>
        /// <returns></returns>
        public static int DllVersion
        {
            get
            {
                // -1 marks the version as not yet read. A failed call, such as one that cannot
                // load the library, is logged and leaves -1, so the next read tries again.
                if (_dllVersion == -1)
                {
                    try
                    {
                        _dllVersion = ProductVersion();
                    }
                    catch (Exception exc)
                    {
                        OnLogLicense("LicenseCheck.DllVersion", LogLicenseEventType.Error, exc);
                    }
                }
                return _dllVersion; 
            }
        }

        #region License properties
        /// <summary>
        /// Last online check performed 
        /// </summary>
        /// <returns>last online activation </returns>
        public static DateTime? LastOnlineCheck
        {
            get { return GetDate("_lastOnlineActivation"); }
        }

        /// <summary>
        /// Next online check to be performed - is not enforced just recommended.
        /// </summary>
        /// <returns>next online activation</returns>
        public static DateTime? NextOnlineCheck
        {
            get { return GetDate("_nextOnlineActivation"); }
        }

        public static DateTime? MandatoryNextOnlineCheck
        {
            get
            {
                // Adds GraceDays to NextOnlineCheck; a grace value of 7 moves the result seven
                // days later. A missing or non-numeric grace value adds 0, and the result is null
                // when no next check date is known.
                DateTime? nextCheck = NextOnlineCheck;
                if (nextCheck.HasValue)
                {
                    nextCheck = nextCheck.Value.AddDays(GraceDays);
                }
                return nextCheck;
            }
        }

        /// <summary>
        /// Determin whether the current license keys has been deactivated.
        /// </summary>
        /// <returns>shows if the license key has been decativated</returns>
        public static bool IsLicenseKeyDeactivated
        {
            // Case-insensitive match against false. A missing active entry compares null with
            // false, which is not 0, so the result is false.
            get { return String.Compare(GetInfo("active"), "false", true) == 0; }
        }

        /// <summary>
        /// Gets the license key.
        /// </summary>
        /// <returns></returns>
        public static String LicenseKey
        {
            // The serial as reported by the native side, or null when absent.
            get { return GetInfo("_serialKey"); }
        }

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <returns>customer company</returns>
        public static String Company
        {
            // The getter reads what the native side returned in info, while the setter only stages
            // a user parameter for the next call. A value that was set shows up here only after a
            // call whose returned info contains it; the other ud_ and client properties below work
            // the same way.
            get { return GetInfo("ud_company"); }
            set { SetParam("ud_company", value); }
        }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <returns>customer email</returns>
        public static String Email
        {
            get { return GetInfo("ud_email"); }
            set { SetParam("ud_email", value); }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <returns>Full user name</returns>
        public static String UserName
        {
            get { return GetInfo("ud_userName"); }
            set { SetParam("ud_userName", value); }
        }

        /// <summary>
        /// Gets or sets the version of the program which is using the
        /// the license check.
        /// </summary>
        /// <returns>program version</returns>
        public static String ProgramVersion
        {
            get { return GetInfo("ud_programVersion"); }
            set { SetParam("ud_programVersion", value); }
        }

        /// <summary>
        /// Gets or sets the project key.
        /// </summary>
        /// <returns>project key</returns>
        public static String ProjectKey
        {
            get { return GetInfo("clientProjectKey"); }
            set { SetParam("clientProjectKey", value); }
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <returns>project name</returns>
        public static String ProjectName
        {
            get { return GetInfo("clientProject"); }
            set { SetParam("clientProject", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether  application is running on terminal server.
        /// </summary>
        /// <returns><c>FALSE</c> if application is not running on terminal server,
        /// <c>TRUE</c> if is</returns>
        public static bool IsTerminalServer
        {
            // The setter sends bool.ToString(), which is True or False. The getter compares
            // case-insensitively with true, so either case matches.
            get { return String.Compare(GetInfo("ud_terminalServer"), "true", true) == 0; }
            set { SetParam("ud_terminalServer", value.ToString()); }
        }
        /// <summary>
        /// Gets if license has any ActivationItem
        /// </summary>
        /// <returns><c>FALSE</c> if license has no ActivationItem</returns>
        public static bool HasActivationItem
        {
            // May run the implicit Init check. It is false when the last call returned no readable
            // activation items.
            get { return GetActivationItems().Any(); }
        }
        /// <summary>
        /// Gets the total number of designated licenses ofr this license 
        /// </summary>
        /// <returns>total licenses</returns>
        public static int TotalLicenses
        {
            // -1 when the entry is missing; a non-numeric entry gives 0.
            get { return GetNumber("_nrTotalLicenses", -1); }
        }

        /// <summary>
        /// Gets the total used licenses.
        /// </summary>
        /// <returns>total used licenses</returns>
        public static int TotalUsedLicenses
        {
            get { return GetNumber("_nrUsedLicenses", -1); }
        }

        /// <summary>
        /// Gets the grace days.
        /// </summary>
        /// <returns>grace days</returns>
        public static int GraceDays
        {
            // 0 when missing or non-numeric, which leaves MandatoryNextOnlineCheck equal to
            // NextOnlineCheck.
            get { return GetNumber("_graceDays", 0); }
        }

        /// <summary>
        /// Gets whether the license is activated
        /// </summary>
        /// <returns>information if license is activated</returns>
        public static bool IsActivated
        {
            // Case-insensitive match against true. A missing entry gives false.
            get { return 0 == String.Compare(GetInfo("_isActive"), "true", true); }
        }

        
        /// <summary>
        /// Cache for DllVersion, where -1 means not read yet.
        /// </summary>
        static int _dllVersion = -1;
        #endregion
    }
}
