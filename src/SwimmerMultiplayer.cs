/*
 * Lets one swimmer be driven by its owning player while its copies on other machines mirror it
 * over Unity's legacy networking. The owning instance sends swimming-style and state changes
 * through buffered RPCs, so players who join later also receive them. It also streams position,
 * facing scale and velocity on each serialization. Remote copies apply what they receive and,
 * instead of running the base Update, move toward a position extrapolated from ping and packet
 * age. Their equipment levels come from the NetworkManager player table keyed by owner. With
 * networking disabled, every call falls through to the base Swimmer.
 */
using UnityEngine;

/// <summary>
/// Swimmer multiplayer
/// </summary>
[RequireComponent(typeof(NetworkView))]
public class SwimmerMultiplayer : Swimmer {

    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <value>The owner.</value>
	public NetworkPlayer theOwner
    {
        get
        {
            return networkView.owner;
        }
    }
    /// <summary>
    /// The last network data recived time.
    /// </summary>
	private double m_LastNetworkDataRecivedTime;
    /// <summary>
    /// The m_ network position.
    /// </summary>
	private Vector3 m_NetworkPosition = Vector3.zero, StartPosition = Vector3.zero;

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Seeding the target with the current position means a remote copy that has not yet
        // received data aims at where it already stands, not at the world origin.
        m_NetworkPosition = transform.position;
    }

    public void CopyTransform(Transform original)
    {
        transform.parent = original.parent;
        // StartPosition is recorded here because its y later pins the remote target's height.
        transform.position = (StartPosition = original.position);
    }

    /// <summary>
    /// Sets the swimming style.
    /// </summary>
	/// <param name='iSwimmingStyle'>
	/// The swimming style.
	/// </param>
    public override void SetSwimmingStyle(SwimmingStyle iSwimmingStyle)
    {
        // Only the owner broadcasts. When the RPC handler calls this method on a remote copy,
        // isMine is false, so the change is not sent again.
        if (NetworkManager.IsNetworkEnable && networkView.isMine)
        {
            // The enum goes over the wire as an int, and OthersBuffered keeps the call for late
            // joiners.
            networkView.RPC("SetSwimmingStyleMultiplayer", RPCMode.OthersBuffered, (int)iSwimmingStyle);
        }
        base.SetSwimmingStyle(iSwimmingStyle);
    }

    [RPC]
    void SetSwimmingStyleMultiplayer(int style)
    {
        // Guards against applying the style twice on the owner.
        if (!networkView.isMine)
        {
            SetSwimmingStyle((SwimmingStyle)style);
        }
    }

    protected override void setState(State aState)
    {
        base.setState(aState);
        if (NetworkManager.IsNetworkEnable && networkView.isMine)
        {
            // As with style, the remote setState call made from the handler below does not
            // re-broadcast, because isMine is false there.
            networkView.RPC("setMultiplayerState", RPCMode.OthersBuffered, (int)aState);
        }
    }

    [RPC]
    void setMultiplayerState(int aState)
    {
        if (!networkView.isMine)
        {
            setState((State)aState);
        }
    }

    /// <summary>
    /// Updates the items levels.
    /// </summary>
    protected override void updateItemsLevels() {

        if (!NetworkManager.IsNetworkEnable)
        {
            base.updateItemsLevels();
        }
        else
        {
            if (networkView.isMine)
            {
                base.updateItemsLevels();
            }
            else
            {
                if (NetworkManager.IsNetworkEnable)
                {
                    // Remote copies take cap, goggles and suit levels from the owner's entry in
                    // the player table rather than computing them locally.
                    NetworkManager.PlayerInfo info = Singleton<NetworkManager>.Instance.players[theOwner];

                    capLevel = info.cap;
                    gogglesLevel = info.goggles;
                    suitLevel = info.suit;
                }
            }
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void Update() {
        // In these states neither the local simulation nor remote extrapolation runs, so the
        // swimmer stays still.
        if (state == State.kNone || state == State.kStart || state == State.kWaitingStart || state == State.kTurn || state == State.kFinish)
        {
            return;
        }
        if (NetworkManager.IsNetworkEnable)
        {
            if (networkView.isMine)
            {
                base.Update();
            }
            else
                UpdateNetworkedPosition();
        }
        else
        {
            base.Update();
        }
    }

    /// <summary>
    /// Updates the networked position.
    /// </summary>
    void UpdateNetworkedPosition()
    {
        // Dead zone: once within 0.05 units of the received position, the copy stops adjusting.
        if (Vector3.Distance(transform.position, m_NetworkPosition) < 0.05f)
            return;
        
        // Only horizontal motion follows the network; height stays at the start height.
        m_NetworkPosition.y = StartPosition.y;


        // Ping is in milliseconds, so 80 ms becomes 0.08 s of assumed latency.
        float updatePeriod = Network.GetLastPing(networkView.owner) * 0.001f;

        // info.timestamp is stored on receipt, so this is the age of the last packet.
        float timePassed = (float)(Network.time - m_LastNetworkDataRecivedTime);
        float secondsToPredict = updatePeriod + timePassed;
        // Multiplying by localScale flips the direction when x scale is negative. Example: 0.08 s
        // ping plus 0.12 s age, at velocity 2, puts the target 0.4 units ahead of the last
        // received position along the facing.
        Vector3 predictSpot = m_NetworkPosition + Vector3.Scale(transform.right, transform.localScale) * velocity * secondsToPredict;

        // Normal correction moves at most velocity × deltaTime per frame.
        Vector3 newPosition = Vector3.MoveTowards(transform.position, predictSpot, velocity * Time.deltaTime);
        // Errors over 2 units snap straight to the prediction instead of crawling.
        if (Vector3.Distance(transform.position, predictSpot) > 2f)
            newPosition = predictSpot;
		
        transform.position = newPosition;

    }

    /// <summary>
    /// Raises the serialize network view event.
    /// </summary>
    /// <param name='stream'>
    /// Stream.
    /// </param>
    /// <param name='info'>
    /// Info.
    /// </param>
    private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {

        // Unity calls this method both to write and to read. Serialize needs ref locals, and reads
        // and writes must use the same field order: position, scale, velocity.
        Vector3 serialisedPosition = transform.position;
        Vector3 serialisedDirection = transform.localScale;
        float serialisedVelocity = velocity;

        if (stream.isWriting)
        {
            stream.Serialize(ref serialisedPosition);
            stream.Serialize(ref serialisedDirection);
            stream.Serialize(ref serialisedVelocity);
        }
        else
        {
            // The received position goes only into the target and is approached gradually in
            // Update. Scale and velocity below are applied at once.
            stream.Serialize(ref m_NetworkPosition);
            stream.Serialize(ref serialisedDirection);
            stream.Serialize(ref serialisedVelocity);
            transform.localScale = serialisedDirection;
            velocity = serialisedVelocity;
            m_LastNetworkDataRecivedTime = info.timestamp;
        }
    }

    /// <summary>
    /// Raises the network instantiate event.
    /// </summary>
    /// <param name='info'>
    /// Info.
    /// </param>
    void OnNetworkInstantiate(NetworkMessageInfo info)
    {
		Debug.Log("New object instantiated by " + info.sender);
        // Registers the newly created copy with the multiplayer game controller.
        GameControllerMultiplayer.Instance.OnPlayerInstantiate(this);
    }
}
