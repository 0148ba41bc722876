using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen manager, on the UI root with its camera: opens views as a stack of layers (the first is the root layer), message
/// boxes and guide dialogs above them, and the loading overlay above all.
/// </summary>
public class UISystem : MonoBehaviour
{
    public enum Layer
    {
        Layer_MessageBox_Low,
        Layer_MessageBox_High,
    }

    public class LoadOperation
    {
        public bool bInLoading = false;
        public bool bResetSprite = false;
    }

    public delegate void OnLoadFinish(GameObject layer);

    const string LOADING_PATH = "CommonWindows/Loading";

    static UISystem s_instance;

    class LayerInfo
    {
        public string m_strPath;
        public GameObject m_pobjLayer;
    }

    List<LayerInfo> m_objLayers = new List<LayerInfo>();
    List<GameObject>[] m_objMessageBoxes = { new List<GameObject>(), new List<GameObject>() };
    List<GameObject> m_objGuideDialogs = new List<GameObject>();
    List<GameObject> m_objLoadingOwners = new List<GameObject>();
    GameObject m_pobjLoading;
    bool m_bControl = true;

    public static UISystem Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("UIRoot").AddComponent<UISystem>();
                new GameObject("Camera").AddComponent<Camera>().transform.parent = s_instance.transform;
            }
            return s_instance;
        }
    }

    /// <summary>False while EnableControl(false) holds: taps are ignored.</summary>
    public bool ControlEnabled
    {
        get { return m_bControl; }
    }

    public GameObject Top
    {
        get { return m_objLayers.Count > 0 ? m_objLayers[m_objLayers.Count - 1].m_pobjLayer : null; }
    }

    public static void ShowAlphaMsgBox(string strInfoID)
    {
        Instance.CreateMessageBox("CommonWindows/Alpha_MsgBox", delegate(GameObject layer)
        {
            layer.GetComponent<Alpha_MsgBox>().Init(strInfoID, "dialog_sclose");
        });
    }

    GameObject Open(string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            DebugLog.LogError("UISystem: no view " + path);
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public GameObject CreateLayer(string path)
    {
        return CreateLayer(path, null);
    }

    /// <summary>Opens the view as the top layer, hiding the one below; a screen that sets
    /// op.bInLoading in its OnLoad keeps the loading overlay up until it calls OnLoadOK.</summary>
    public GameObject CreateLayer(string path, OnLoadFinish cb)
    {
        GameObject below = Top;
        GameObject layer = Open(path);
        if (layer == null)
        {
            return null;
        }
        if (below != null)
        {
            below.SetActive(false);
            UpdateLoading();
        }
        LayerInfo info = new LayerInfo();
        info.m_strPath = path;
        info.m_pobjLayer = layer;
        m_objLayers.Add(info);
        LoadOperation op = new LoadOperation();
        layer.SendMessage("OnLoad", op, SendMessageOptions.DontRequireReceiver);
        if (cb != null)
        {
            cb(layer);
        }
        if (op.bInLoading)
        {
            ShowLoading(layer);
        }
        return layer;
    }

    /// <summary>Closes that layer (or message box) and shows the top one, which gets OnRefresh.</summary>
    public GameObject Backward(GameObject layer)
    {
        int index = m_objLayers.FindIndex(l => l.m_pobjLayer == layer);
        if (index < 0)
        {
            // A panel inside a layer is not a layer: it stays, and its own code destroys it.
            Transform root = layer.transform;
            while (root.parent != null && root.parent != transform)
            {
                root = root.parent;
            }
            if (m_objLayers.FindIndex(l => l.m_pobjLayer == root.gameObject) < 0)
            {
                DestroyMessageBox(layer);
            }
            return Top;
        }
        if (index == 0)
        {
            return Top;
        }
        Close(index);
        return Refresh();
    }

    /// <summary>Closes the layers above the open layer of that path; false where none is open.</summary>
    public bool Backward(string path)
    {
        int index = m_objLayers.FindLastIndex(l => l.m_strPath == path);
        if (index < 0 || index == m_objLayers.Count - 1)
        {
            return false;
        }
        while (m_objLayers.Count > index + 1)
        {
            Close(m_objLayers.Count - 1);
        }
        Refresh();
        return true;
    }

    public void BacktoRoot()
    {
        if (m_objLayers.Count <= 1)
        {
            return;
        }
        while (m_objLayers.Count > 1)
        {
            Close(m_objLayers.Count - 1);
        }
        Refresh();
    }

    void Close(int index)
    {
        GameObject layer = m_objLayers[index].m_pobjLayer;
        m_objLayers.RemoveAt(index);
        m_objLoadingOwners.Remove(layer);
        UpdateLoading();
        Destroy(layer);
    }

    GameObject Refresh()
    {
        GameObject top = Top;
        if (top != null && !top.activeSelf)
        {
            top.SetActive(true);
            UpdateLoading();
            top.SendMessage("OnRefresh", new LoadOperation(), SendMessageOptions.DontRequireReceiver);
        }
        return top;
    }

    public bool InLayer(string path)
    {
        return m_objLayers.Count > 0 && m_objLayers[m_objLayers.Count - 1].m_strPath == path;
    }

    public bool IsRootLayer(string path)
    {
        return m_objLayers.Count > 0 && m_objLayers[0].m_strPath == path;
    }

    public GameObject CreateMessageBox(string path, OnLoadFinish cb)
    {
        return CreateMessageBox(path, Layer.Layer_MessageBox_High, cb);
    }

    /// <summary>Opens a box above the layers; high boxes stay above low ones.</summary>
    public GameObject CreateMessageBox(string path, Layer layer, OnLoadFinish cb)
    {
        GameObject box = Open(path);
        if (box == null)
        {
            return null;
        }
        m_objMessageBoxes[(int)layer].Add(box);
        box.transform.localPosition = new Vector3(0, 0, -100 * ((int)layer + 1) - m_objMessageBoxes[(int)layer].Count);
        if (cb != null)
        {
            cb(box);
        }
        return box;
    }

    /// <summary>Closes the box that holds the object (a button of it, or the box itself).</summary>
    public void DestroyMessageBox(GameObject obj)
    {
        Transform box = obj.transform;
        while (box.parent != null && box.parent != transform)
        {
            box = box.parent;
        }
        bool bBox = false;
        foreach (List<GameObject> boxes in m_objMessageBoxes)
        {
            bBox |= boxes.Remove(box.gameObject);
        }
        // An object in no box (a panel or row of a layer, e.g. the daily-task panel) closes nothing.
        if (bBox)
        {
            Destroy(box.gameObject);
        }
    }

    public GameObject CreateDialogGuideBox(string path, OnLoadFinish cb)
    {
        GameObject dialog = Open(path);
        if (dialog == null)
        {
            return null;
        }
        m_objGuideDialogs.Add(dialog);
        dialog.transform.localPosition = new Vector3(0, 0, -300);
        if (cb != null)
        {
            cb(dialog);
        }
        return dialog;
    }

    public void DestroyGuideDialog(GameObject dialog)
    {
        m_objGuideDialogs.Remove(dialog);
        Destroy(dialog);
    }

    public void ShowLoading()
    {
        ShowLoading(gameObject);
    }

    /// <summary>The overlay stays up while any owner that showed it has not called OnLoadOK.</summary>
    public void ShowLoading(GameObject owner)
    {
        if (!m_objLoadingOwners.Contains(owner))
        {
            m_objLoadingOwners.Add(owner);
        }
        UpdateLoading();
    }

    public void OnLoadOK()
    {
        OnLoadOK(gameObject);
    }

    public void OnLoadOK(GameObject owner)
    {
        m_objLoadingOwners.Remove(owner);
        UpdateLoading();
    }

    /// <summary>The overlay shows while an owner that is on screen (not a layer hidden below
    /// the top) waits.</summary>
    void UpdateLoading()
    {
        m_objLoadingOwners.RemoveAll(owner => owner == null);
        bool waiting = m_objLoadingOwners.Exists(owner => owner == gameObject || owner.activeInHierarchy);
        if (waiting && m_pobjLoading == null)
        {
            m_pobjLoading = Open(LOADING_PATH);
            m_pobjLoading.transform.localPosition = new Vector3(0, 0, -400);
        }
        else if (!waiting && m_pobjLoading != null)
        {
            Destroy(m_pobjLoading);
            m_pobjLoading = null;
        }
    }

    public void EnableControl(bool bEnable)
    {
        m_bControl = bEnable;
    }

    public void BroadcastMessage(string methodName)
    {
        BroadcastMessage(methodName, null);
    }

    /// <summary>Reaches every open layer, the hidden ones below the top too, and the boxes.</summary>
    public void BroadcastMessage(string methodName, object value)
    {
        foreach (Transform child in transform)
        {
            Send(child, methodName, value);
        }
    }

    static void Send(Transform t, string methodName, object value)
    {
        t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                Send(child, methodName, value);
            }
        }
    }
}
