/*
 * Moves objects between two linked portals and gives each portal's surface a one-time snapshot
 * from its partner's camera. Trigger callbacks collect the top-level objects inside this portal.
 * Every physics step, HandlePortal teleports any object that has crossed behind the portal plane.
 * CheckBlock closes the entry collider while the partner's exit is obstructed. An unlinked portal
 * skips all per-frame work.
 */
using UnityEngine;

public class PortalScript : Script
{
    public bool debug;
    public GameObject linkedPortal;
    public Camera portalCamera;

    private Transform linkedTransform;
    private PortalScript linkedPortalScript;
    private CameraScript mainCamera;
    private System.Collections.Generic.List<GameObject> gameObjects;
    private MeshCollider doorCollider;
    private int objectLayerMask;
    private AudioSource audioSource;

    private bool textureSet;

    private bool HasLink
    {
        get { return linkedPortal != null; }
    }

    private void Awake ()
    {
        mainCamera = Camera.main.GetComponent<CameraScript> ();
        // Camera and entry collider are found by child name under the grandparent, so the
        // hierarchy must keep a "Camera" child and a "Colliders/Entry" MeshCollider.
        portalCamera = Transform.parent.parent.FindChild ("Camera").camera;
        doorCollider = Transform.parent.parent.FindChild ("Colliders").FindChild ("Entry").collider as MeshCollider;
        objectLayerMask = 1 << LayerMask.NameToLayer ("Solid Object");

        if (HasLink)
        {
            linkedPortalScript = linkedPortal.GetComponentInChildren<PortalScript> ();
            linkedTransform = linkedPortal.transform;
        }

        audioSource = Transform.parent.parent.audio;
    }

	private void Start ()
	{
        gameObjects = new System.Collections.Generic.List<GameObject> ();
	}

    private void FixedUpdate ()
    {
        if (HasLink)
        {
            CheckBlock ();
            HandlePortal ();
        }
    }

    private void LateUpdate ()
    {
        if (!textureSet && HasLink)
        {
            SetTexture();
            // Stops later frames from rendering the partner's view again, so the snapshot is never
            // refreshed.
            textureSet = true;
        }
    }

    private void OnTriggerEnter (Collider collider)
    {
        var gameObject = collider.GetTopLevelTransform ().gameObject;
        // An object the partner still tracks has just been teleported here by it, so it is not
        // added and cannot bounce straight back; it can be added on a later entry, after the
        // partner's exit callback removes it.
        if (!gameObjects.Contains (gameObject) && (!HasLink || !linkedPortalScript.gameObjects.Contains(gameObject)))
        {
            gameObjects.Add (gameObject);
        }
    }

    private void OnTriggerExit (Collider collider)
    {
        gameObjects.Remove (collider.GetTopLevelTransform ().gameObject);
    }

    private void OnDrawGizmos ()
    {
        if (debug && !IsBlocked ())
        {
            Gizmos.DrawLine (Transform.position, Transform.position + Transform.forward * 0.5f);
        }
    }

    private bool Collides (GameObject o)
    {
        // Only the offset along the portal's right axis counts: an object 0.4 to the side collides
        // and one 0.7 away does not, whatever its height or depth.
        Vector3 objectPosition = Vector3.Project (o.transform.position, Transform.right);
        Vector3 portalPosition = Vector3.Project (Transform.position, Transform.right);
        float distance = Vector3.Distance (objectPosition, portalPosition);

        if (distance < 0.6f)
        {
            return true;
        }

        return false;
    }

    private void CheckBlock()
    {
        // The entry becomes solid while the exit is blocked, so objects bump into this portal
        // instead of passing through.
        doorCollider.enabled = linkedPortalScript.IsBlocked();
    }

    public bool IsBlocked ()
    {
        // The ray starts 0.01 behind the surface, reaches 0.5 forward and tests only the "Solid
        // Object" layer.
        return Physics.Raycast (Transform.position - Transform.forward * 0.01f, Transform.forward, 0.5f, objectLayerMask);
    }

    public Vector3 FrontPosition ()
    {
        return Transform.position + Transform.forward * 0.5f;
    }

    private void HandlePortal ()
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            GameObject o = gameObjects[i];
            Vector3 relative = Transform.position - o.transform.position;
            // relative points from the object to the portal, so dot turns positive only once the
            // object is behind the plane; an object 0.1 in front gives -0.1.
            float dot = Vector3.Dot (Transform.forward, relative);
            if (Collides(o) && dot > 0 && !linkedPortalScript.IsBlocked())
            {
                Teleport (o);

                if (o.transform.root.tag == "Player")
                {
                    mainCamera.PortalUnlock ();
                    AchievementManager.Instance.IncreaseAchievementProgress (AchievementType.NowYouAreThinkingWith, 3.4333332f);
                }

                if (o.tag != "Trailer" && audioSource != null)
                {
                    audioSource.Play();
                }
            }
        }
    }

    private void Teleport (GameObject o)
    {
        Vector3 relative = Transform.position - o.transform.position;
        Vector3 posInPlaneDirection = Vector3.Project (relative, Transform.up);
        // Only the height offset is kept: an object 0.2 above this portal lands 0.2 above the
        // linked one, and its sideways and depth offsets are dropped.
        Vector3 newPosition = linkedTransform.position - posInPlaneDirection;

        o.transform.position = newPosition;
        o.transform.rotation = linkedTransform.rotation;

        EndSceneEntityMovement movement = o.GetComponent<EndSceneEntityMovement>();
        if (movement != null)
        {
            movement.MoveDirection = linkedTransform.forward;
            movement.RotateModel (linkedTransform.forward, true);
        }
    }

    private void SetTexture()
    {
        int width = 128;
        int height = 256;

        var renderTexture = new RenderTexture(width, height, 24);
        linkedPortalScript.portalCamera.targetTexture = renderTexture;
        var newTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        linkedPortalScript.portalCamera.Render();

        // ReadPixels copies from the active render texture, so it must be set before reading and
        // cleared afterwards.
        RenderTexture.active = renderTexture;
        newTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        newTexture.Apply();

        linkedPortalScript.portalCamera.targetTexture = null;
        RenderTexture.active = null;

        renderer.material.SetTexture("_MainTex", newTexture);
        // The pixels now live in newTexture, so the render texture is no longer needed.
        Destroy(renderTexture);
    }

    public Transform GetEndTransform ()
    {
        return linkedTransform;
    }
}
