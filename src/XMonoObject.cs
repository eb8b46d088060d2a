using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the scripts: the engine's messages call the virtual On... methods, the back key calls
/// OnBackButtonClicked, and listeners are kept for the events each script sends.
/// </summary>
public class XMonoObject : MonoBehaviour
{
    private List<IXEventListener> eventListenerList = new List<IXEventListener>();
    private bool updateValid = true;

    private void Awake()
    {
        XSingleton<XMonoObjectManager>.Instance.Add(this);
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        // Input is read once a frame, by whichever script updates first.
        if (XSingleton<XInputManagerNew>.InstanceValid)
            XSingleton<XInputManagerNew>.Instance.Update();

        if (this.updateValid == false)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
            OnBackButtonClicked();

        OnUpdate();
    }

    private void OnDestroy()
    {
        XSingleton<XMonoObjectManager>.Instance.Remove(this);
        OnRelease();
    }

    protected virtual void OnAwake() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnRelease() { }
    protected virtual void OnBackButtonClicked() { }

    public bool Active()
    {
        return this.gameObject.activeSelf;
    }

    public void Active(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void AttachTo(XMonoObject parent)
    {
        this.transform.AttachTo(parent.transform);
    }

    public void AttachTo(Transform parent)
    {
        this.transform.AttachTo(parent);
    }

    /// <summary>
    /// The first object with that name anywhere below this one, or null.
    /// </summary>
    public GameObject FindChild(string name)
    {
        return FindChild(this.transform, name);
    }

    private static GameObject FindChild(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = FindChild(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void RegisterEventListener(IXEventListener eventListener)
    {
        if (this.eventListenerList.Contains(eventListener) == false)
            this.eventListenerList.Add(eventListener);
    }

    public void RemoveEventListener(IXEventListener eventListener)
    {
        this.eventListenerList.Remove(eventListener);
    }

    public void RemoveEventListener()
    {
        this.eventListenerList.Clear();
    }

    public List<T> GetEventListener<T>()
    {
        return this.eventListenerList.OfType<T>().ToList();
    }

    /// <summary>
    /// While false, OnUpdate and the back key are skipped.
    /// </summary>
    public void UpdateValid(bool valid)
    {
        this.updateValid = valid;
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
