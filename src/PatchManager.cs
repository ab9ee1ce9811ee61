/*
 * Downloads versioned data tables, one HTTP request at a time, with each step advanced from
 * Update. RequestPatch loads the table versions saved for the current server environment and
 * queues a patch-info request. When that request finishes, RequestPatchFiles queues one file
 * request for each table whose version differs from the saved one. Each finished file is written
 * under DataFilePath, and once the queue drains with every file received, the new versions are
 * stored. A failed request stays at the head of the queue and blocks the rest until ClearPatch
 * empties it.
 */
using UnityEngine;
using MiniJSON;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class PatchManager : SingletonMonoBehaviour<PatchManager>
{

    public delegate void OnFailCallBack(string error);
    /// <summary>
    /// totalCount and recvCount are file counts, and progress is the current WWW's progress; the
    /// patch-info phase always reports 1 of 1.
    /// </summary>
    public delegate void OnRecvCallBack(States curState, int totalCount, int recvCount, float progress);

    public static OnRecvCallBack onRecvCallBack = null;
    public static OnFailCallBack onFailCallBack = null;

    /// <summary>
    /// m_www stays null until Update starts the download; m_notifyError marks a failure that has
    /// already been reported, so Update stops handling that item.
    /// </summary>
    private class RequestInfo
    {
        public RequestType m_requestType;
        public WWW m_www;
        public string m_url;
        public bool m_notifyError;
    }

    public enum RequestType
    {
        PatchInfo,
        PatchFile,
    }

    public enum States
    {
        RecvPatchInfo,
        RecvPatchFile,
        Complete
    }

    private int m_totalPatchFileCount = 0;
    private int m_recvPatchFileCount = 0;

    private Queue<RequestInfo> m_requestQueue = new Queue<RequestInfo>();

    /// <summary>
    /// The table list from the latest patch info; SavePatchInfo reads it again to record the
    /// versions.
    /// </summary>
    private IList m_tables = null;
    /// <summary>
    /// Maps table name to the version saved after the last completed run; it is null when nothing
    /// was saved.
    /// </summary>
    private IDictionary m_savedInfoDic = null;

    private string m_saveKeyPrimary = "patch_save";
    /// <summary>
    /// Rebuilt by RequestPatch as the prefix plus the server environment, so each environment keeps
    /// its own saved versions.
    /// </summary>
    private string m_saveKey = "patch_save";

    [SerializeField]
    private string m_patchUrl = string.Empty;

    private string m_dataFilePath;
    public string PatchUrl
    {
        get { return m_patchUrl; }
        set { m_patchUrl = value; }
    }

    public string DataFilePath
    {
        get
        {
            return m_dataFilePath;
        }
        set
        {
            m_dataFilePath = value;
        }
    }

    /// <summary>
    /// Start assigns persistentDataPath, which replaces any value set through DataFilePath before
    /// Start runs.
    /// </summary>
    void Start()
    {
        m_dataFilePath = Application.persistentDataPath;
    }

    // request patch info
    public void RequestPatch()
    {
        m_saveKey = m_saveKeyPrimary + SingletonMonoBehaviour<GameServer>.Instance.ConnectedServerEnvironment;    
        string val = PlayerPrefs.GetString(m_saveKey, string.Empty);

        if (val != string.Empty)
        {
            // A stored string that does not parse to an object leaves this null, so every table
            // counts as version 0.
            m_savedInfoDic = Json.Deserialize(val) as IDictionary;
        }
        else
        {
            m_savedInfoDic = null;
        }

        // Only queues the request; nothing goes on the network until the next Update.
        RequestInfo info = new RequestInfo();
        info.m_requestType = RequestType.PatchInfo;
        info.m_url = m_patchUrl;
        m_requestQueue.Enqueue(info);
    }


    void RequestPatchFiles(RequestInfo requestInfo)
    {
        string val = string.Empty;
        // Only the patch-info text is decrypted; the table files are saved exactly as received.
        if (AppSettings.Instance.IsEncrypt)
        {
            val = AES.Decode(requestInfo.m_www.text, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey);
        }
        else
        {
            val = requestInfo.m_www.text;
        }

        IDictionary dic = (IDictionary)Json.Deserialize(val);
        m_tables = dic["tables"] as IList;

        int requestCount = 0;
        for (int i = 0; i < m_tables.Count; i++)
        {
            IDictionary tableInfo = (IDictionary)m_tables[i];
            string tableName = (string)tableInfo["table_name"];
            // A table that was never saved reads as 0. The test is inequality, so a lower server
            // version also triggers a download.
            long savedVersion = GetSavedVersion(tableName);
            long version = (long)tableInfo["version"];
            if (version != savedVersion)
            {
                // For example, patchUrl ".../patch", version 4 and table "items.json" give
                // ".../patch/4/items.json"; SavePatchFile later takes the file name from this last
                // segment.
                string url = m_patchUrl + "/" + version.ToString() + "/" + tableName;
                RequestInfo info = new RequestInfo();
                info.m_requestType = RequestType.PatchFile;
                info.m_url = url;
                m_requestQueue.Enqueue(info);
                requestCount++;
            }
        }

        // If no table changed, both counts are 0, so Complete fires as soon as the patch-info item
        // is dequeued.
        m_totalPatchFileCount = requestCount;
        m_recvPatchFileCount = 0;
    }

    // save patch file
    void SavePatchFile(RequestInfo requestInfo)
    {
        // Overwrites any earlier copy of the same file name; the previous version is not kept.
        string jsonFileName = Path.GetFileName(requestInfo.m_url);
        File.WriteAllText(m_dataFilePath + "/" + jsonFileName, requestInfo.m_www.text);
    }

    /// <summary>
    /// Records the versions of all listed tables, not just the ones downloaded. Dictionary.Add
    /// throws if the list names the same table twice.
    /// </summary>
    void SavePatchInfo()
    {
        if (m_tables != null)
        {
            Dictionary<string, long> tableDic = new Dictionary<string, long>();
            for (int i = 0; i < m_tables.Count; i++)
            {
                IDictionary tableInfo = (IDictionary)m_tables[i];
                string tableName = (string)tableInfo["table_name"];
                long version = (long)tableInfo["version"];
                tableDic.Add(tableName, version);
            }

            string saveString = Json.Serialize(tableDic);
            PlayerPrefs.SetString(m_saveKey, saveString);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
        if (m_requestQueue.Count > 0)
        {
            // Peek rather than Dequeue, so the item stays at the head while it downloads and after
            // it fails.
            RequestInfo info = m_requestQueue.Peek();

            if (info != null && info.m_notifyError == false)
            {
                if (info.m_www == null)
                {
                    // The random query value, for example "?t=0.42", makes each request URL unique
                    // so a cached reply is not reused.
                    info.m_www = new WWW(info.m_url + "?t=" + Random.value.ToString());
                }
                else
                {
                    if (info.m_www.isDone)
                    {
                        if (!string.IsNullOrEmpty(info.m_www.error))
                        {
                            if (onFailCallBack != null)
                            {
                                string fileName = Path.GetFileName(info.m_url);
                                onFailCallBack(info.m_www.error + " " + fileName);
                                // The item is marked only when a fail listener exists. Either way
                                // it stays at the head of the queue, so later requests never start
                                // until ClearPatch.
                                info.m_notifyError = true;
                            }
                        }
                        else
                        {
                            if (info.m_requestType == RequestType.PatchInfo)
                            {
                                // The file requests are enqueued behind this item, which is still
                                // at the head and is only removed below.
                                RequestPatchFiles(info);

                                if (onRecvCallBack != null)
                                {
                                    onRecvCallBack(States.RecvPatchInfo, 1, 1, info.m_www.progress);
                                }
                            }
                            else if (info.m_requestType == RequestType.PatchFile)
                            {
                                SavePatchFile(info);
                                m_recvPatchFileCount++;
                                if (onRecvCallBack != null)
                                {
                                    onRecvCallBack(States.RecvPatchFile, m_totalPatchFileCount, m_recvPatchFileCount, info.m_www.progress);
                                }
                            }

                            m_requestQueue.Dequeue();

                            // Completion needs both an empty queue and matching counts; for
                            // example, 3 of 3 files received ends the patch.
                            if (m_requestQueue.Count == 0 && m_totalPatchFileCount == m_recvPatchFileCount)
                            {
                                if (onRecvCallBack != null)
                                {
                                    SavePatchInfo();
                                    onRecvCallBack(States.Complete, m_totalPatchFileCount, m_recvPatchFileCount, info.m_www.progress);
                                }
                            }
                        }
                    }
                    else
                    {
                        // While a download is still running, progress is reported on every frame.
                        if (info.m_requestType == RequestType.PatchInfo)
                        {
                            if (onRecvCallBack != null)
                            {
                                onRecvCallBack(States.RecvPatchInfo, 1, 1, info.m_www.progress);
                            }
                        }
                        else if (info.m_requestType == RequestType.PatchFile)
                        {
                            if (onRecvCallBack != null)
                            {
                                onRecvCallBack(States.RecvPatchFile, m_totalPatchFileCount, m_recvPatchFileCount, info.m_www.progress);
                            }
                        }
                    }
                }
            }
        }
    }

    // saved version of a table
    long GetSavedVersion(string key)
    {
        if (m_savedInfoDic != null && m_savedInfoDic.Contains(key))
        {
            return (long)m_savedInfoDic[key];
        }
        // A table with no saved entry reads as 0.
        return 0;
    }

    // abort all patch file
    public void ClearPatch()
    {
        m_requestQueue.Clear();
        
        PlayerPrefs.SetString(m_saveKey, string.Empty);
        PlayerPrefs.Save();
    }
}   
