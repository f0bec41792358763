/*
 * Fetches the server-list XML, updates cached version markers and fills the shared playShareData
 * server list. The first enabled instance becomes the singleton and builds the XML location from
 * the load type; later instances stop there. ParseXml loads the document and checks its public id
 * and version against values kept in PlayerPrefs, clearing the asset cache on a version change. It
 * then rebuilds serverList from the gameObject nodes and saves a copy under the persistent data
 * path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityNetwork;
using System.IO;

public class getPublicId : MonoBehaviour  {

	public static getPublicId instance;

	private string xmlPath;
	private XmlDocument xmlDocument ;
	public playShareData shareDate;
	static string publicId=string.Empty;
	static string publicVersion=string.Empty;

	public static getPublicId GetSingleton()
	{
		return instance;
	}
	void Awake()
	{
		if (shareDate == null)
		{
			shareDate = playShareData.getInstance();
		}
	}
	// Use this for initialization
	void OnEnable()
	{
		//获取地址
		if(instance == null)
		{
			instance =this;	
		}
		else
		{
			return;
		}

		if (playShareData.GAME_LOAD_TYPE == 0)
		{
			xmlPath = playShareData.IP_local+playShareData.SERVER_NAME;
		}
		else
		{
			xmlPath = playShareData.IP_web+playShareData.SERVER_NAME;
		}

		getServerList ();
	}

	public void getServerList()
	{
		//获取地址
		if (xmlPath == null)
		{
			// Rebuilds the location when getServerList runs before OnEnable has set it.
			if (playShareData.GAME_LOAD_TYPE == 0)
			{
				xmlPath = playShareData.IP_local+playShareData.SERVER_NAME;
			}
			else
			{
				xmlPath = playShareData.IP_web+playShareData.SERVER_NAME;
			}
		}

		// The location itself goes to ParseXml, which loads it directly with XmlDocument.Load.
		ParseXml(xmlPath);
	}

	private IEnumerator getXmlFormLocal()
	{
		WWW www=new WWW(xmlPath);
		yield return www;

		if (www.error==null)
		{
			ParseXml(www.text);
		}
		www = null;
		
	}

	private void ParseXml(string path)
	{
		string xmlPersistentPath = Application.persistentDataPath +"/"+ playShareData.SERVER_NAME;
		xmlDocument=new XmlDocument();
		// With no resolver, external references in the document, such as DTDs, are not fetched
		// during Load.
		xmlDocument.XmlResolver = null;
		xmlDocument.Load(path);
		
		XmlNodeList xmlPublic = xmlDocument.SelectNodes ("//public");
		foreach (XmlNode item in xmlPublic) 
		{  
			//获取节点对应的属性  
			publicId = item.Attributes ["publicId"].Value; 
			if (publicId!=null)
			{
				string tempKey=PlayerPrefs.GetString("sourceCodeVersion");
				// If the id differs from the stored key and a saved copy exists, the copy is
				// deleted and the whole parse restarts; the second pass finds no file and carries
				// on, so it recurses at most once.
				if (publicId!=tempKey)
				{
					if (File.Exists(xmlPersistentPath))
					{
						System.IO.File.Delete(xmlPersistentPath);
						getServerList();
						return;
					}
				}
				publicVersion = item.Attributes ["publicVersion"].Value;
				Debug.Log("publicId"+publicId+"publicVersion"+publicVersion);
				string resourTemp=PlayerPrefs.GetString("sourceCodeResour");
				if (publicVersion!=resourTemp)
				{
					// A changed publicVersion clears Unity's downloaded asset cache and stores the
					// new value, so this happens once per version change.
					Caching.CleanCache();
					PlayerPrefs.SetString("sourceCodeResour",publicVersion);
				}
			}
		}


		if (shareDate == null)
		{
			shareDate = playShareData.getInstance();
		}
		// Cleared first so the list holds only this document's entries, in document order.
		shareDate.serverList.Clear ();

		XmlNodeList xmlGameObjects = xmlDocument.SelectNodes ("//gameObject"); 
		foreach (XmlNode item in xmlGameObjects) 
		{  
			//获取节点对应的属性  
			string tempIp = item.Attributes ["ip"].Value; 
			string tempPort = item.Attributes ["port"].Value;
			string tempProxy = item.Attributes ["proxy"].Value;
			if(tempIp != null)
			{
				SERVER_PORT tempSer = new SERVER_PORT();
				tempSer.serverIp = tempIp;
				tempSer.serverPort = tempPort;
				tempSer.serverXy = tempProxy;
				shareDate.serverList.Add(tempSer);
			}
		} 	

		// Saving last recreates the persistent copy that a mismatched id deletes.
		xmlDocument.Save (xmlPersistentPath);

	}

	/// <summary>
	/// Both return the values from the last public node parsed, or an empty string before any
	/// parse.
	/// </summary>
	public static string getPublicIdentifle()
	{
		return publicId;
	}
	public string getPublicVersion()
	{
		return publicVersion;
	}

}
