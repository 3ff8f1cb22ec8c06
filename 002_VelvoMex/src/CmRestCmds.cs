/*
 * Wraps named REST endpoints of one server as methods. Each method builds a parameter set and
 * returns the server's JSON as a PdJsonResult. The constructor fixes the base URL, credentials and
 * client version. mHandle is assigned only in the constructor, but it is public and can be
 * replaced later; most calls send it along with group and login, while the Nh methods send
 * credentials, version data or nothing instead. Every request passes through MakeGet, MakeGetAsync
 * or MakePostAsync. The async helpers turn exceptions into error results, but the synchronous one
 * lets them propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelvoMex.Encryption;
using VelvoMex.Internet;

namespace VelvoMex
{
    public class CmRestCmds
    {
        /// <summary>
        /// Always ends in a slash after construction, so the request helpers append endpoint names
        /// directly.
        /// </summary>
        public string mRestUrl;
        /// <summary>
        /// Performs the HTTP work for every request; it is created last in the constructor.
        /// </summary>
        public PdRestUtils mRest;
        public string mGroup;
        public string mLogin;
        /// <summary>
        /// Holds either the plain password or, when an encryption password was given, an encrypted
        /// JSON envelope. It is readonly, so every credential-sending call reuses the value fixed
        /// at construction.
        /// </summary>
        private readonly string mPassword;
        /// <summary>
        /// Sent as Handle by most calls. Logout skips the request when it is null or empty.
        /// </summary>
        public string mHandle;
        /// <summary>
        /// Interpolated through ToString, so Version 1.2.3 is sent as clientVersion=1.2.3. A null
        /// version yields an empty value.
        /// </summary>
        public Version mClientVersion;

        public CmRestCmds(string aRestUrl, string aGroup, string aLogin, string aPassword, string aEncryptionPw, string aHandle, Version aClientVersion)
        {
            string lTailChar = aRestUrl.EndsWith("/") ? "" : "/";
            mRestUrl = aRestUrl + lTailChar;
            mGroup = aGroup;
            mLogin = aLogin;
            mPassword = aPassword;
            if (!String.IsNullOrEmpty(aEncryptionPw))
            {
                // The plain password is wrapped with the current UTC time, serialized by Json.NET
                // and encrypted. The timestamp is taken once here, so all later calls send the
                // same ciphertext. With a null or empty aEncryptionPw the password is kept as
                // given.
                var lToEncrypt =
                    new
                    {
                        Password = mPassword,
                        ExpirationDate = DateTime.UtcNow
                    };
                String lPasswordSerialized = JObject.FromObject(lToEncrypt).ToString();
                mPassword = PdCrypt.PdEncryptString(lPasswordSerialized, aEncryptionPw);
            }
            mHandle = aHandle;
            mClientVersion = aClientVersion;
            mRest = new PdRestUtils();
        }

        public PdJsonResult AssociateCidList(string aProject, string aStudy, string aCidCsvList)
        {
            // Only project and study are escaped, and a null for either throws
            // ArgumentNullException before any request. The CSV list is inserted as given, so it
            // must already be query-safe, because an & inside it would start a new parameter.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&Project={Uri.EscapeDataString(aProject)}&Study={Uri.EscapeDataString(aStudy)}&CIDCSVList={aCidCsvList}";
            return MakeGet(CmRestConstants.rfStudyAssociateCIDList, lParams);
        }

        public PdJsonResult CheckLogin(bool aLogoutIfFound)
        {
            // The bool is interpolated as True or False, so the flag is always present, unlike in
            // Login.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&" +
                             $"{CmRestConstants.rpLogoutIfFound}={aLogoutIfFound}&" +
                              $"clientVersion={mClientVersion}";
            return MakeGet(CmRestConstants.rfCheckLogin, lParams);
        }

        public async Task<PdJsonResult> CheckLoginNhAsync(bool aLogoutIfFound)
        {
            // Async twin of CheckLoginNh. It authenticates by group, login and password rather
            // than by handle, and failures come back as an error result instead of an exception.
            string lParams = $"UserGroup={mGroup}&UserLogin={mLogin}&UserPassword={Uri.EscapeDataString(mPassword)}&" +
                             $"{CmRestConstants.rpLogoutIfFound}={aLogoutIfFound}&" +
                             $"clientVersion={mClientVersion}";
            return await MakeGetAsync(CmRestConstants.rfCheckLoginNH, lParams);
        }

        public PdJsonResult CheckLoginNh(bool aLogoutIfFound)
        {
            // Sends the escaped form of mPassword, which is the encrypted envelope when the
            // constructor received an encryption password.
            string lParams = $"UserGroup={mGroup}&UserLogin={mLogin}&UserPassword={Uri.EscapeDataString(mPassword)}&" +
                             $"{CmRestConstants.rpLogoutIfFound}={aLogoutIfFound}&" +
                             $"clientVersion={mClientVersion}";
            return MakeGet(CmRestConstants.rfCheckLoginNH, lParams);
        }

        public PdJsonResult CoordinateMetadata(string aSource, string aObjType)
        {
            // The source text is escaped, so a study definition or query containing & or = stays
            // one value. The object type is inserted raw.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpStudyDefinitionOrQuery}={Uri.EscapeDataString(aSource)}&{CmRestConstants.rpPSRattrType}={aObjType}";
            return MakeGet(CmRestConstants.rfCoordinateMetadata, lParams);
        }

        public PdJsonResult GetGroupEncryptionNh(string aIdentifier, string aEncryptedId)
        {
            // Sends neither handle nor login, and both identifier values are inserted unescaped.
            string lParams = $"UserGroup={mGroup}&{CmRestConstants.rpIdentifier}={aIdentifier}&{CmRestConstants.rpEncryptedId}={aEncryptedId}";
            return MakeGet(CmRestConstants.rfGetGroupEncryptionNH, lParams);
        }

        public PdJsonResult GetSettingString(string aCategory, string aName)
        {
            // Setting reads send only the handle, not group or login.
            string lParams = $"Handle={mHandle}&{CmRestConstants.rpCategory}={aCategory}&{CmRestConstants.rpName}={aName}";
            return MakeGet(CmRestConstants.rfGetSettingString, lParams);
        }

        public PdJsonResult ImportXmlToDb(string aXmlToDb)
        {
            // The XML is escaped into the query string, so its length grows with every reserved
            // character it contains.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&XMLtoDB={Uri.EscapeDataString(aXmlToDb)}";
            return MakeGet(CmRestConstants.rfImportXMLtoDB, lParams);
        }

        public PdJsonResult ListGroups()
        {
            string lParams = $"Handle={mHandle}";
            return MakeGet(CmRestConstants.rfListGroups, lParams);
        }

        public async Task<PdJsonResult> ListGroupsNh()
        {
            // With no parameters the URL ends in a bare question mark.
            string lParams = "";
            return await MakeGetAsync(CmRestConstants.rfListGroupsNH, lParams);
        }

        public PdJsonResult ListProjects()
        {
            string lParams = $"Handle={mHandle}";
            return MakeGet(CmRestConstants.rfListProjects, lParams);
        }

        public PdJsonResult LdapUserUpdate(string aLdapQuery)
        {
            // The query is escaped because LDAP filters use characters such as &, = and
            // parentheses.
            string lParams = $"Handle={mHandle}&{CmRestConstants.rpLDAPQuery}={Uri.EscapeDataString(aLdapQuery)}";
            return MakeGet(CmRestConstants.rfLDAPUserUpdate, lParams);
        }

        public async Task<PdJsonResult> ListPsrAttrs(bool aIncludeShared)
        {
            // The shared flag is sent as True or False.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpIncludeShared}={aIncludeShared}";
            return await MakeGetAsync(CmRestConstants.rfListPSRattrs, lParams);
        }

        public async Task<PdJsonResult> ListReportTemplates(bool aIncludeShared)
        {
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpIncludeShared}={aIncludeShared}";
            return await MakeGetAsync(CmRestConstants.rfListReportTemplates, lParams);
        }

        public async Task<PdJsonResult> ListStudies(string aProject)
        {
            // Sends only handle and project, and the project is inserted unescaped.
            string lParams = $"Handle={mHandle}&{CmRestConstants.rpProject}={aProject}";
            return await MakeGetAsync(CmRestConstants.rfListStudies, lParams);
        }

        public async Task<PdJsonResult> LoadLookups()
        {
            string lParams = $"Handle={mHandle}";
            return await MakeGetAsync(CmRestConstants.rfLoadLookups, lParams);
        }

        public PdJsonResult LoadPsrAttrXml(string aPsrAttr, string aPsrAttrObjType)
        {
            // Attribute name and type are inserted unescaped.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpPSRattr}={aPsrAttr}&{CmRestConstants.rpPSRattrType}={aPsrAttrObjType}";
            return MakeGet(CmRestConstants.rfLoadPSRAttrXML, lParams);
        }

        /// <b> Open a  connection to P&D.</b>
        /// See the API documentation for an explanation of usage.
        /// <br></br><b>Returns</b> a Task that returns the JSON text result to the HTTP request.
        public async Task<PdJsonResult> LoginAsync(string aMasterLogin = "", bool aEscapePassword = true, bool aLogoutIfFound = false)
        {
            // Each optional token carries its own trailing &, so an omitted token leaves nothing
            // behind and clientVersion always closes the string. For example, aMasterLogin "" with
            // aLogoutIfFound false sends only group, login, password and clientVersion.
            string lMasterLoginToken = String.IsNullOrEmpty(aMasterLogin) ? "" : $"{CmRestConstants.rpMasterLogin}={aMasterLogin}&";
            // With aEscapePassword false the password goes in raw and must already be query-safe.
            // Escaping a null password throws.
            string lPasswordToken = aEscapePassword ? Uri.EscapeDataString(mPassword) : mPassword;
            // Unlike CheckLogin, a false flag is omitted rather than sent as False.
            string lLogoutIfFoundToken = aLogoutIfFound ? $"{CmRestConstants.rpLogoutIfFound}=true&" : "";

            // Group and login are null-coalesced and escaped here, whereas most other methods
            // insert mGroup and mLogin as they are.
            string lParams = $"{CmRestConstants.rpUserGroup}={Uri.EscapeDataString(mGroup ?? "")}&" +
                             $"{CmRestConstants.rpUserLogin}={Uri.EscapeDataString(mLogin ?? "")}&" +
                             $"{CmRestConstants.rpUserPassword}={lPasswordToken}&" +
                             $"{lMasterLoginToken}" +
                             $"{lLogoutIfFoundToken}" +
                             $"clientVersion={mClientVersion}";
            return await MakeGetAsync(CmRestConstants.rfLogin, lParams);
        }

        /// <b> Open a  connection to P&D.</b>
        /// See the API documentation for an explanation of usage.
        /// <br></br><b>Returns</b> the JSON text result to the HTTP request.
        public PdJsonResult Login(string aMasterLogin = "", bool aEscapePassword = true, bool aLogoutIfFound = false)
        {
            // Builds the same string as LoginAsync. Any exception from the transport propagates to
            // the caller instead of becoming an error result.
            var lMasterLoginToken = String.IsNullOrEmpty(aMasterLogin) ? "" : $"{CmRestConstants.rpMasterLogin}={aMasterLogin}&";
            string lPasswordToken = aEscapePassword ? Uri.EscapeDataString(mPassword) : mPassword;
            var lLogoutIfFoundToken = aLogoutIfFound ? $"{CmRestConstants.rpLogoutIfFound}=true&" : "";

            string lParams = $"{CmRestConstants.rpUserGroup}={Uri.EscapeDataString(mGroup ?? "")}&" +
                             $"{CmRestConstants.rpUserLogin}={Uri.EscapeDataString(mLogin ?? "")}&" +
                             $"{CmRestConstants.rpUserPassword}={lPasswordToken}&" +
                             $"{lMasterLoginToken}" +
                             $"{lLogoutIfFoundToken}" +
                             $"clientVersion={mClientVersion}";
            return MakeGet(CmRestConstants.rfLogin, lParams);
        }

        /// <b> Close an open connection to P&D.
        /// Returns</b> the JSON text HTTP result.
        public PdJsonResult Logout()
        {
            // Without a handle no request is made and null is returned, so callers must allow for
            // a null result.
            if (String.IsNullOrEmpty(mHandle)) return null;
            string lParams = $"Handle={mHandle}";
            return MakeGet(CmRestConstants.rfLogout, lParams);
        }

        /// <b> Return sorted list of streets.
        /// Returns</b> a Task that returns the JSON text result to the HTTP request.  
        public async Task<PdJsonResult> OrderedStreetsAsync(string aPrimaryStreet, string aUserTableDef)
        {
            // Street and table definition are inserted unescaped.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpPrimaryStreet}={aPrimaryStreet}&{CmRestConstants.rpUserTableDef}={aUserTableDef}";
            return await MakeGetAsync(CmRestConstants.rfOrderedStreets, lParams);
        }

        public PdJsonResult ProjectAdd(string aProject, bool aUseExisting)
        {
            // The project is inserted raw, and aUseExisting is sent as True or False.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&Project={aProject}&{CmRestConstants.rpUseExisting}={aUseExisting}";
            return MakeGet(CmRestConstants.rfProjectAdd, lParams);
        }

        public PdJsonResult ProjectDelete(string aProject)
        {
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpProject}={aProject}";
            return MakeGet(CmRestConstants.rfProjectDelete, lParams);
        }

        public PdJsonResult PsrAttrAdd(string aProject, string aStudy, object aReportName, string aReportType, string aPsrAttrName, string aObjType, string aParameters)
        {

            // aReportName is an object formatted through interpolation, so null becomes an empty
            // value. Only the study is escaped.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}&{CmRestConstants.rpReport}={aReportName}&" +
                             $"{CmRestConstants.rpReportType}={aReportType}&{CmRestConstants.rpPSRattr}={aPsrAttrName}&" +
                             $"{CmRestConstants.rpPSRattrType}={aObjType}&{CmRestConstants.rpParameters}={aParameters}";
            return MakeGet(CmRestConstants.rfPSRattrAdd, lParams);
        }

        public async Task<PdJsonResult> PsrAttrXmlModify(string aProject, string aStudy, object aReportName, string aReportType, string aPsrAttrName, string aObjType, string aXml)
        {
            // The values go into a dictionary for the POST body rather than the query string, so
            // none pass through EscapeDataString here. Encoding is left to PostServerJson.
            var lParams = new Dictionary<string, string>();
            // Each null string becomes an empty value. aXml is the one entry added without a
            // fallback, and the report object is formatted through interpolation.
            lParams.Add(CmRestConstants.rpHandle, mHandle ?? "");
            lParams.Add(CmRestConstants.rpUserGroup, mGroup ?? "");
            lParams.Add(CmRestConstants.rpUserLogin, mLogin ?? "");
            lParams.Add(CmRestConstants.rpProject, aProject ?? "");
            lParams.Add(CmRestConstants.rpStudy, aStudy ?? "");
            lParams.Add(CmRestConstants.rpReport, $"{aReportName}");
            lParams.Add(CmRestConstants.rpReportType, aReportType ?? "");
            lParams.Add(CmRestConstants.rpPSRattr,aPsrAttrName ?? "");
            lParams.Add(CmRestConstants.rpPSRattrType, aObjType ?? "");
            lParams.Add(CmRestConstants.rpPSRattrXML, aXml);
            return await MakePostAsync(CmRestConstants.rfPSRattrXMLModify, lParams);
        }

        /// <b>Content list of a Query projection.</b>
        /// Returns a PdJsonResult containing the Json resultset to the REST Request.
        public async Task<PdJsonResult> QueryContent(string aQueryName, string aFieldList, string aFilter = "", string aUniqueParameters = "", int aTopN = 0)
        {
            // The mandatory keys come first. Optional keys are appended afterwards, each with a
            // leading &.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpQuery}={aQueryName}&" +
                             $"{CmRestConstants.rpFieldList}={aFieldList}";
            // An empty filter or empty unique parameters are left out. Only the filter is escaped.
            if (!String.IsNullOrEmpty(aFilter)) lParams += $"&{CmRestConstants.rpFilter}={Uri.EscapeDataString(aFilter)}";
            if (!String.IsNullOrEmpty(aUniqueParameters)) lParams += $"&{CmRestConstants.rpUniqueParameters}={aUniqueParameters}";
            // A value of 0 leaves the key out. Any other value is sent, negatives included; 25,
            // for example, adds the TopN key with 25.
            if (aTopN != 0) lParams += $"&{CmRestConstants.rpTopN}={aTopN}";

            return await MakeGetAsync(CmRestConstants.rfQueryContent, lParams);
        }

        public PdJsonResult ReportAdd(string aProject, string aStudy, string aReport, string aObjType, string aTemplate)
        {

            // The object type is sent under ReportType. Only the study is escaped, and the
            // template is inserted raw.
            string lParams = $"Handle={mHandle}&UserGroup={mGroup}&UserLogin={mLogin}&Project={aProject}&Study={Uri.EscapeDataString(aStudy)}&Report={aReport}&ReportType={aObjType}&Template={aTemplate}";
            return MakeGet(CmRestConstants.rfReportAdd, lParams);
        }

        /// <b>Content list of a Report.</b>
        /// Returns a PdJsonResult containing the Json resultset to the REST Request.
        public async Task<PdJsonResult> ReportContent(string aProject, string aStudy, string aReport, string aObjType, string aOptions)
        {
            // The options string is inserted unescaped, so it must already be query-safe.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}&" +
                             $"{CmRestConstants.rpReport}={aReport}&" +
                             $"{CmRestConstants.rpReportType}={aObjType}&" +
                             $"{CmRestConstants.rpOptions}={aOptions}";
            return await MakeGetAsync(CmRestConstants.rfReportContent, lParams);
        }

        public async Task<PdJsonResult> ReportPrintPdf(string aProject, string aStudy, string aName, string aObjType, string aTemplate)
        {
            // The template argument is sent under the layout key, not a template key.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}&" +
                             $"{CmRestConstants.rpReport}={aName}&" +
                             $"{CmRestConstants.rpReportType}={aObjType}&" +
                             $"{CmRestConstants.rpLayout}={aTemplate}";
            return await MakeGetAsync(CmRestConstants.rfReportPrintPDF, lParams);
        }

        public PdJsonResult SetSettingString(string aCategory, string aName, string aValue)
        {
            // Only the value is escaped; category and name go in raw.
            string lParams =
                $"Handle={mHandle}&" +
                $"{CmRestConstants.rpCategory}={aCategory}&" +
                $"{CmRestConstants.rpName}={aName}&" +
                $"{CmRestConstants.rpValue}={Uri.EscapeDataString(aValue)}";
            return MakeGet(CmRestConstants.rfSetSettingString, lParams);
        }

        public PdJsonResult StudyAdd(string aProject, string aStudy, string aObjType, string aPropertiesXml, string aStudyDef, string aFilter, string aCategories, bool aUseExisting)
        {
            // StudyDef is always sent, with null becoming an empty value. A null aStudy throws
            // during escaping.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}&" +
                             $"{CmRestConstants.rpStudyType}={aObjType}&" +
                             $"{CmRestConstants.rpStudyDef}={Uri.EscapeDataString(aStudyDef ?? "")}&" +
                             $"{CmRestConstants.rpUseExisting}={aUseExisting}";
            // Properties, filter and categories are appended only when non-empty. Categories are
            // not escaped.
            if (!String.IsNullOrEmpty(aPropertiesXml)) lParams = lParams + $"&{CmRestConstants.rpProperties}={Uri.EscapeDataString(aPropertiesXml)}";
            if (!String.IsNullOrEmpty(aFilter)) lParams = lParams + $"&{CmRestConstants.rpFilter}={Uri.EscapeDataString(aFilter)}";
            if (!String.IsNullOrEmpty(aCategories)) lParams = lParams + $"&{CmRestConstants.rpCategories}={aCategories}";
            return MakeGet(CmRestConstants.rfStudyAdd, lParams);
        }

        public PdJsonResult StudyExportData(string aProject, string aStudy, string aFieldList)
        {
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}&" +
                             $"{CmRestConstants.rpFieldList}={aFieldList}";
            return MakeGet(CmRestConstants.rfStudyExportData, lParams);
        }

        public PdJsonResult ExportStudyToTable(string aProjectName, string aStudyName, string aFieldListName, string aWriteConnectionName, string aWriteTableName, bool aOverwriteTable)
        {
            // Every string argument is escaped, so a null in any of them throws before the request
            // is made.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={Uri.EscapeDataString(aProjectName)}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudyName)}&" +
                             $"{CmRestConstants.rpFieldList}={Uri.EscapeDataString(aFieldListName)}&" +
                             $"{CmRestConstants.rpConnection}={Uri.EscapeDataString(aWriteConnectionName)}&" +
                             $"{CmRestConstants.rpNewTableName}={Uri.EscapeDataString(aWriteTableName)}&" +
                             $"{CmRestConstants.rpOverwriteTable}={aOverwriteTable}";
            return MakeGet(CmRestConstants.rfExportStudyToTable, lParams);
        }

        public PdJsonResult StudyGet(string aProject, string aStudy)
        {
            // The study is escaped and the project is inserted raw.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}";
            return MakeGet(CmRestConstants.rfStudyGet, lParams);
        }

        public PdJsonResult StudyUpdate(string aProject, string aStudy, string aPropertiesXml, string aStudyDef, string aFilter, string aCategories)
        {

            // Each optional part is appended only when non-empty, so an empty argument leaves its
            // key out of the request rather than sending an empty value.
            string lParams = $"{CmRestConstants.rpHandle}={mHandle}&" +
                             $"{CmRestConstants.rpUserGroup}={mGroup}&" +
                             $"{CmRestConstants.rpUserLogin}={mLogin}&" +
                             $"{CmRestConstants.rpProject}={aProject}&" +
                             $"{CmRestConstants.rpStudy}={Uri.EscapeDataString(aStudy)}";
            if (!String.IsNullOrEmpty(aPropertiesXml)) lParams = lParams + $"&{CmRestConstants.rpProperties}={Uri.EscapeDataString(aPropertiesXml)}";
            if (!String.IsNullOrEmpty(aStudyDef)) lParams = lParams + $"&{CmRestConstants.rpStudyDef}={Uri.EscapeDataString(aStudyDef)}";
            if (!String.IsNullOrEmpty(aFilter)) lParams = lParams + $"&{CmRestConstants.rpFilter}={Uri.EscapeDataString(aFilter)}";
            if (!String.IsNullOrEmpty(aCategories)) lParams = lParams + $"&{CmRestConstants.rpCategories}={aCategories}";
            return MakeGet(CmRestConstants.rfStudyUpdate, lParams);
        }

        public PdJsonResult VersionNh()
        {
            // Sends only the client version, with no handle or credentials.
            string lParams = $"clientVersion={mClientVersion}";
            return MakeGet(CmRestConstants.rfVersionNH, lParams);
        }

        public PdJsonResult VersionNhExt(string aProduct)
        {
            // The product name is inserted unescaped after the version.
            string lParams = $"clientVersion={mClientVersion}&{CmRestConstants.rpProduct}={aProduct}";
            return MakeGet(CmRestConstants.rfVersionNHExt, lParams);
        }
        private async Task<PdJsonResult> MakeGetAsync(string aEndpoint, string aParams)
        {
            PdJsonResult lPdJsonResult = null;
            try
            {
                // GetServerJson is synchronous, so Task.Run moves it onto the thread pool. The URL
                // is base, endpoint, '?' and the parameters, and the format goes as the single
                // string "rf=JSON".
                lPdJsonResult = await Task.Run(() => mRest.GetServerJson($"{mRestUrl}{aEndpoint}?{aParams}", "rf=" + GetFormat()));
            }
            catch (Exception lE)
            {
                // Any exception becomes an Error-status result built by PdResult.JsonError, so
                // async callers must check the status rather than catch.
                lPdJsonResult = new PdJsonResult(PdResult.Status.Error, PdResult.JsonError(lE));
            }
            return lPdJsonResult;
        }

        private async Task<PdJsonResult> MakePostAsync(string aEndpoint, Dictionary<string, string> aParams)
        {
            PdJsonResult lPdJsonResult = null;
            try
            {
                // The URL carries no query string. The format is passed as a separate name and
                // value instead of a joined "rf=JSON".
                lPdJsonResult = await Task.Run(() => mRest.PostServerJson($"{mRestUrl}{aEndpoint}", aParams, "rf", GetFormat()));
            }
            catch (Exception lE)
            {
                lPdJsonResult = new PdJsonResult(PdResult.Status.Error, PdResult.JsonError(lE));
            }
            return lPdJsonResult;
        }

        private PdJsonResult MakeGet(string aEndpoint, string aParams)
        {
            // There is no try/catch, so transport exceptions reach callers of the synchronous
            // methods directly.
            return mRest.GetServerJson($"{mRestUrl}{aEndpoint}?{aParams}", "rf=" + GetFormat());
        }

        private static string GetFormat()
        {
            // Always "JSON". The GET helpers and the POST helper both take their format value from
            // this method.
            return "JSON";
        }
    }
}
