/*
 * Loads and saves CSV and XML data files. Each read tries device storage first and falls back to a
 * bundled resource under DataStorage/, then saves that bundled copy into storage so later loads
 * find it there. Storage names get a PZ prefix and a .pzd (CSV) or .pzx (XML) extension. Every
 * read unmasks bytes that LCSecurity reports as encrypted, and every write masks or unmasks them
 * according to isEncryptWhenSave. LoadBaseAll starts base loading: it joins LoadBaseLocalText
 * through LCCallback.JoinRequest, which hands the language sheet to LoadForBaseMulti to read,
 * parse and pass its rows to that sheet's callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WELROFEN;

public class DataIOManager {
    /// <summary>
    /// Describes one base sheet to load. sheetname is used as both the storage name and the
    /// resource name. loadForBase receives the parsed rows and returns whether it accepted them.
    /// firstColumnName goes to the CSV parser and stays empty unless the three-argument constructor
    /// sets it.
    /// </summary>
    private class LoadForBaseParameters {
        public string sheetname = string.Empty;

        public delegate bool LoadForBaseCallback(List<Hashtable> tableList);

        public LoadForBaseParameters.LoadForBaseCallback loadForBase;

        public string firstColumnName = string.Empty;

        private LoadForBaseParameters() {
        }

        public LoadForBaseParameters(string sheetname, LoadForBaseParameters.LoadForBaseCallback loadForBase) {
            this.sheetname = sheetname;
            this.loadForBase = loadForBase;
        }

        public LoadForBaseParameters(string sheetname, LoadForBaseParameters.LoadForBaseCallback loadForBase, string firstColumnName) {
            this.sheetname = sheetname;
            this.loadForBase = loadForBase;
            this.firstColumnName = firstColumnName;
        }
    }

    private const string PATH_RESOURCE = "DataStorage/";

    /// <summary>
    /// Decides the stored form in SaveFileToStorage: when true, bytes are stored masked by
    /// LCSecurity, and when false, unmasked. Every loader here accepts either form, so files
    /// written under the other setting still read.
    /// </summary>
    public static bool isEncryptWhenSave = false;

    private DataIOManager() {
    }

    //
    // methods
    //

    private static void LoadBaseLocalText(LCCallbackOnFinish successCallback) {
        // These two Debug.Log calls always print, unlike the LCDebug calls elsewhere, which obey
        // its flags.
        Debug.Log(LocalTextDataIOManager.GetSheetNameByLanguage());
        Debug.Log(LocalTextDataIOManager.baseLocalTextFirstKey);

        // Loads one sheet whose name depends on the current language; its table callback and first
        // column key come from LocalTextDataIOManager.
        LoadForBaseMulti(successCallback
            , new LoadForBaseParameters(LocalTextDataIOManager.GetSheetNameByLanguage(), LocalTextDataIOManager.LoadBaseLocalTextFromTable, LocalTextDataIOManager.baseLocalTextFirstKey)
            );
    }

    public static void LoadBaseAll() {
        LoadBaseAll(null);
    }

    /// <summary>
    /// JoinRequest calls successCallback with true once every listed request reports success, or
    /// with false on the first failure. The null passed by the overload is allowed because
    /// JoinRequest checks before calling.
    /// </summary>
    public static void LoadBaseAll(LCCallbackOnFinish successCallback) {
        LCCallback.JoinRequest(successCallback
            , new LCCallbackVoidFromFinish(LoadBaseLocalText)
            );
    }

    private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList) {
        return LoadForBase(storagePath, resourcePath, out csvTableList, null);
    }

    /// <summary>
    /// Returns whether the CSV text parsed into csvTableList. For a name like Items, the first run
    /// finds no PZItems.pzd, reads DataStorage/Items from resources and writes it as PZItems.pzd,
    /// and later runs read that file. Returns false with csvTableList null when neither source has
    /// data.
    /// </summary>
    private static bool LoadForBase(string storagePath, string resourcePath, out List<Hashtable> csvTableList, string firstColumnName) {
        Debug.Log("LoadforBase Called");
        string loadCSV = string.Empty;
        csvTableList = null;

        loadCSV = LoadCSVFromStorage(storagePath);

        if (string.IsNullOrEmpty(loadCSV)) {
            loadCSV = LoadFileFromResources(resourcePath);

            if (string.IsNullOrEmpty(loadCSV)) {
                LCDebug.LogWarning("DataIOManager.LoadForBase : Can't Read Init Data( " + resourcePath + " )");
                
                return false;
            }

            // The storage write's result is not checked; parsing goes on with the resource text
            // either way.
            SaveCSVToStorage(storagePath, loadCSV);

        }

        Debug.Log("Loaded CSV String : " + loadCSV);

        return LCStringParser.ParseCSVToTableList(loadCSV, out csvTableList, firstColumnName);
    }

    /// <summary>
    /// Runs each sheet in order on the calling thread and reports once to successCallback, or not
    /// at all when it is null. The report is true only when every sheet both loaded and was
    /// accepted by its callback. With three sheets where the second fails to parse, loadCount ends
    /// at 2 and the report is false. With no sheets, 0 &gt;= 0 makes the report true.
    /// </summary>
    private static void LoadForBaseMulti(LCCallbackOnFinish successCallback, params LoadForBaseParameters[] loadForBaseParameters){
        Debug.Log("LoadForBaseMulti");
        object thisLock = new object();
        int loadCount = 0;
        int loadTargetCount = loadForBaseParameters.Length;

        // The lock object is created per call, so it only serializes this delegate within one
        // LoadForBaseMulti run.
        LCCallbackBoolFromT<LoadForBaseParameters> tryCallback = (LoadForBaseParameters loadForBaseParameter) => {
            lock (thisLock) {
                bool isSucces = false;

                LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Try !!!");

                List<Hashtable> csvTableList;
                bool loadSuccess = LoadForBase(loadForBaseParameter.sheetname, loadForBaseParameter.sheetname, out csvTableList, loadForBaseParameter.firstColumnName);

                if (!loadSuccess) {
                    LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Load Table.");
                    isSucces = false;

                } else {
                    // A table that loaded still counts as a failure if the sheet's own callback
                    // rejects it.
                    bool parseSuccess = loadForBaseParameter.loadForBase(csvTableList);

                    if (!parseSuccess) {
                        LCDebug.CoreLog("DataIOManager.LoadForBaseMulti : " + loadForBaseParameter.sheetname + " : Fail Parse Info");
                        isSucces = false;
                    } else {
                        isSucces = true;
                    }
                }

                return isSucces;
            }
        };

        foreach (LoadForBaseParameters loadForBaseParameter in loadForBaseParameters) {
            if (tryCallback(loadForBaseParameter)) {
                loadCount++;
            }
        }

        if (loadCount >= loadTargetCount) {
            if (successCallback != null) {
                successCallback(true);
                successCallback = null;
            }
        } else {
            if (successCallback != null) {
                successCallback(false);
                successCallback = null;
            }
        }

    }

    private static bool SaveForBase(string filename, string csvString) {

        return SaveCSVToStorage(filename, csvString);
    }
        
    /// <summary>
    /// Writes under the PZ prefix and .pzd extension, the same name LoadCSVFromStorage reads.
    /// </summary>
    private static bool SaveForBase(string filename, byte[] csvBytes) {


        return SaveFileToStorage(filename, csvBytes, "PZ", ".pzd");

    }

    private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish) {
        SyncForBase(sheetname, onFinish, null);
    }

    private static void SyncForBase(string sheetname, LCCallbackOnFinish onFinish, LCCallbackVoidFromVoid onWriteFailCallback) {
    }

    /// <summary>
    /// Reports once to successCallback. The first failed sync reports false at once, while success
    /// is reported only when the number of reports reaches the number of filenames. isFinishSyncing
    /// blocks every later report, which also keeps the cleared delegate from being called.
    /// successCallback is called without a null check, so it must be supplied; with no filenames it
    /// is never called.
    /// </summary>
    private static void SyncForBaseMulti(LCCallbackOnFinish successCallback, params string[] filenames){
        
        object thisLock = new object();
        bool isFinishSyncing = false;
        int syncCount = 0;
        int syncTargetCount = filenames.Length;

        LCCallbackOnFinish syncCallback = (bool isSuccess) => {
            lock (thisLock) {
                // Failures also advance the count, so the log shows how many reports arrived, not
                // how many succeeded.
                syncCount++;
                LCDebug.CoreLog("DataIOManager.SyncForBaseMulti : " + string.Join(",", filenames) + " >> " + syncCount + " / " + syncTargetCount + " : " + isSuccess);
                if (isSuccess) {
                    if (!isFinishSyncing && syncCount >= syncTargetCount) {
                        successCallback(true);
                        successCallback = null;
                        isFinishSyncing = true;
                    }
                } else {
                    if (!isFinishSyncing) {
                        successCallback(false);
                        successCallback = null;
                        isFinishSyncing = true;
                    }
                }
            }
        };

        foreach (string filename in filenames) {
            SyncForBase(filename, syncCallback);
        }
    }

    /// <summary>
    /// Reads user data from storage only, with no resource fallback. Returns false with
    /// csvTableList null when the file is missing or empty, and otherwise the parser's result, with
    /// no first column name.
    /// </summary>
    private static bool LoadForUser(string storagePath, out List<Hashtable> csvTableList) {
        string loadedCSV = string.Empty;
        csvTableList = null;

        loadedCSV = LoadCSVFromStorage(storagePath);

        if (string.IsNullOrEmpty(loadedCSV)) {
            LCDebug.Log("DataIOManager.LoadForUser : No User Data( " + storagePath + " )");
            return false;

        }

        return LCStringParser.ParseCSVToTableList(loadedCSV, out csvTableList);
    }

    /// <summary>
    /// Converts the rows to CSV, with sortOrderList passed to the parser as the ordering, then
    /// stores the text under the .pzd name. Returns false if conversion fails or gives empty text;
    /// otherwise returns true, whatever the storage write returns.
    /// </summary>
    private static bool SaveForUser(string storagePath, List<Hashtable> csvTableList, List<string> sortOrderList) {
        string convertedCSV = string.Empty;
        bool success = LCStringParser.ParseTableListToCSV(csvTableList, out convertedCSV, sortOrderList);

        if (!success || string.IsNullOrEmpty(convertedCSV)) {
            LCDebug.LogWarning("DataIOManager.SaveForUser : Fail Parse Table to CSV ");
            return false;
        }

        SaveCSVToStorage(storagePath, convertedCSV);

        return true;
    }

    private static string LoadFileFromResources(string resourcePath) {
        byte[] data = null;

        return LoadFileFromResources(resourcePath, out data);

    }
        

    /// <summary>
    /// Loads DataStorage/ plus resourcePath as a TextAsset and returns its text decoded as UTF-8.
    /// Returns null when the asset is missing or has no bytes. csvBytes receives the bytes after
    /// unmasking, and stays null on the null paths.
    /// </summary>
    private static string LoadFileFromResources(string resourcePath, out byte[] csvBytes) {
        csvBytes = null;

        TextAsset tableText = Resources.Load(PATH_RESOURCE + resourcePath) as TextAsset;

        if (tableText == null) {
            return null;
        }

        if (tableText.bytes == null || tableText.bytes.Length <= 0) {
            return null;
        }

        csvBytes = tableText.bytes;

        if (LCSecurity.IsEncryptedByLCAES(csvBytes)) {
            csvBytes = LCSecurity.DecryptBytesByLCAES(csvBytes);
        }
        return Encoding.UTF8.GetString(csvBytes);

    }

    /// <summary>
    /// Reads PZ + storagePath + .pzd; unlike LoadForBase and LoadXMLFromStorage, it has no resource
    /// fallback.
    /// </summary>
    public static string LoadCSVFromStorage(string storagePath) {
        byte[] csvBytes = null;
        return LoadFileFromStorage(storagePath, out csvBytes, "PZ", ".pzd");
    }

    /// <summary>
    /// Uses the same storage-then-resources order as LoadForBase, for XML. For Config it reads
    /// PZConfig.pzx; if that is empty it reads the resource DataStorage/Config and saves it as
    /// PZConfig.pzx. Returns null when neither exists.
    /// </summary>
    public static string LoadXMLFromStorage(string storagePath) {
        byte[] csvBytes = null;
        string loadedXML = LoadFileFromStorage(storagePath, out csvBytes, "PZ", ".pzx");

        if (string.IsNullOrEmpty(loadedXML)) {
            loadedXML = LoadFileFromResources(storagePath);

            if (string.IsNullOrEmpty(loadedXML)) {
                LCDebug.LogWarning("DataIOManager.LoadXMLFromStorage : Can't Read Init Data( " + storagePath + " )");

                return null;
            }
            SaveXmlToStorage(storagePath, loadedXML);
        }
        Debug.Log("Loaded XML String : " + loadedXML);

        return loadedXML;
    }

    /// <summary>
    /// Builds the storage name as prefix + storagePath + extension, unmasks LCSecurity-encrypted
    /// content and decodes it as UTF-8. A missing or zero-length file gives null.
    /// </summary>
    private static string LoadFileFromStorage(string storagePath, out byte[] fileBytes, string prefix, string extension) {
        fileBytes = LCStorage.LoadToBytes(prefix + storagePath + extension);

        if (fileBytes != null && fileBytes.Length > 0) {
            if (LCSecurity.IsEncryptedByLCAES(fileBytes)) {
                fileBytes = LCSecurity.DecryptBytesByLCAES(fileBytes);
            }
            return Encoding.UTF8.GetString(fileBytes);
        }

        return null;
    }

    public static bool SaveCSVToStorage(string storagePath, string csvString) {

        return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(csvString), "PZ", ".pzd");
    }

    /// <summary>
    /// Adds no prefix or extension, so storagePath must be the complete storage name.
    /// </summary>
    public static bool SaveCSVToStorageForFullName(string storagePath, string csvString) {

        return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(csvString), string.Empty, string.Empty);
    }

    public static bool SaveXmlToStorage(string storagePath, string xmlString) {

        return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(xmlString), "PZ", ".pzx");
    }

    public static bool SaveXmlToStorageForFullName(string storagePath, string xmlString) {

        return SaveFileToStorage(storagePath, Encoding.UTF8.GetBytes(xmlString), string.Empty, string.Empty);
    }

    /// <summary>
    /// Four cases. With isEncryptWhenSave true, masked bytes are written as they are and other
    /// bytes are masked first. With it false, masked bytes are unmasked first and other bytes are
    /// written as they are. The stored form therefore follows the flag, whatever form the caller
    /// passed.
    /// </summary>
    public static bool SaveFileToStorage(string storagePath, byte[] csvBytes, string prefix, string extension) {

        if (isEncryptWhenSave) {
            if (LCSecurity.IsEncryptedByLCAES(csvBytes)) {
                return LCStorage.SaveFromBytes(csvBytes, prefix + storagePath + extension);
            }
            return LCStorage.SaveFromBytes(LCSecurity.EncryptBytesByLCAES(csvBytes), prefix + storagePath + extension);
        }

        if (LCSecurity.IsEncryptedByLCAES(csvBytes)) {
            return LCStorage.SaveFromBytes(LCSecurity.DecryptBytesByLCAES(csvBytes), prefix + storagePath + extension);
        }
        return LCStorage.SaveFromBytes(csvBytes, prefix + storagePath + extension);
    }

    /// <summary>
    /// Checks the same PZ and .pzd name the CSV load and save methods use; the XML check below uses
    /// .pzx.
    /// </summary>
    private static bool IsExistCSVFromStorage(string storagePath) {
        string prefix = "PZ";
        string extension = ".pzd";
        return LCStorage.IsExist(prefix + storagePath + extension);
    }

    private static bool IsExistXMLFromStorage(string storagePath) {
        string prefix = "PZ";
        string extension = ".pzx";
        return LCStorage.IsExist(prefix + storagePath + extension);
    }
}
