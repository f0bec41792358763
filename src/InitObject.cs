/*
 * At startup, builds scene objects from an XML list: each gameObject node names an asset bundle,
 * which is fetched through WwwDataManager. The prefab of the same name is instantiated, the node's
 * position, rotation and scale are applied, and the bundle is then unloaded. The XML is read from
 * Assets/login.xml under the data folder.
 */
using UnityEngine;
using System.Xml;

public class InitObject : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
        // GAME_LOAD_TYPE 0 picks the local base address and any other value the web one; {0} takes
        // objectAsset, so "panel" becomes base + windows/login/panel.assetbundle.
        string path = (UnityNetwork.playShareData.GAME_LOAD_TYPE == 0 ? UnityNetwork.playShareData.IP_local : UnityNetwork.playShareData.IP_web) + "windows/login/{0}.assetbundle";
        string xmlPath = Application.dataPath + "/Assets/login.xml";

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(xmlPath);

        XmlNodeList nodeList = xmlDoc.SelectNodes("//gameObject");
        foreach (XmlNode node in nodeList)
        {
            // A node without either attribute throws a NullReferenceException here, which ends the
            // loop for all later nodes.
            string objectName = node.Attributes["objectName"].Value;
            string assetPath = node.Attributes["objectAsset"].Value;

            AssetBundle assetbundle = WwwDataManager.instance.GetDataAssetBundle(string.Format(path, assetPath));
            if (assetbundle != null)
            {
                GameObject go = assetbundle.Load(assetPath, typeof(GameObject)) as GameObject;
                if (go != null)
                {
                    GameObject obj = Instantiate(go);

                    XmlNode positionNode = node.SelectSingleNode("descendant::position");
                    XmlNode rotationNode = node.SelectSingleNode("descendant::rotation");
                    XmlNode scaleNode = node.SelectSingleNode("descendant::scale");
                    // The transform is applied only when all three child nodes are present;
                    // otherwise the instance keeps the prefab's own transform. float.Parse throws
                    // on text that is not a number.
                    if (positionNode != null && rotationNode != null && scaleNode != null)
                    {
                        obj.transform.position = new Vector3(float.Parse(positionNode.Attributes["x"].Value), float.Parse(positionNode.Attributes["y"].Value), float.Parse(positionNode.Attributes["z"].Value));
                        obj.transform.rotation = Quaternion.Euler(new Vector3(float.Parse(rotationNode.Attributes["x"].Value), float.Parse(rotationNode.Attributes["y"].Value), float.Parse(rotationNode.Attributes["z"].Value)));
                        obj.transform.localScale = new Vector3(float.Parse(scaleNode.Attributes["x"].Value), float.Parse(scaleNode.Attributes["y"].Value), float.Parse(scaleNode.Attributes["z"].Value));
                    }
                }
                // Unload(false) frees only the bundle: the assets the new instance uses stay loaded.
                assetbundle.Unload(false);
            }
        }

        xmlDoc = null;   
	}
}
