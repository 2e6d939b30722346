/*
 * Drives one racer in a pool race through a state machine: waiting, start dive, underwater glide,
 * swimming, wall turn and finish. setState is the single place where a state is entered, and it
 * plays the layered animation and schedules the delayed follow-up state. Update moves the swimmer
 * only while underwater or swimming, and casts a ray ahead to detect the wall. A wall hit or a
 * trigger contact counts a lap and leads to either a turn or the finish. Speed is capped by
 * getMaxV, which depends on the current style, level settings and gear bonus. StartGame (or
 * AIStart for opponents) begins the sequence.
 */
using System;
using UnityEngine;

public class Swimmer : MonoBehaviourExt
{
    private tk2dSpriteAnimation animationCollect;

    /// <summary>
    /// Parent of the sprite layers, found in Awake; each state moves it so the sprites line up with
    /// that pose.
    /// </summary>
    private Transform content;
    private const float kBackstrokeMaxV = 187;
    private const float kBreaststrokeMaxV = 167;
    private const float kButterflyMaxV = 191;
    private const float kFreestyleMaxV = 207;
    /// <summary>
    /// Length of the wall-detection ray, and also the distance within which OnCanTurn reports how
    /// far away the wall is.
    /// </summary>
    public const float PoolTurnAreaLength = 26.5f;

    public SwimmingStyle swimmingStyle { get; protected set; }
    public float bestUnderwaterTime { get; protected set; }

    [Serializable]
    public struct CollectionData
    {
        public tk2dSpriteCollectionData body, suit, cap, goggles, splashes;

        public tk2dSpriteCollectionData[] arr
        {
            get
            {
                return new tk2dSpriteCollectionData[] {
                    body, suit, cap, goggles, splashes
                };
            }
        }
    }

    public tk2dSpriteAnimator animBody,
                              animSuit,
                              animCap,
                              animGoggles,
                              animSplashes;

    private string startAnimationName;
    private string underwaterAnimationName;
    private string turnAnimationName;
    private string swimmingStyleAnimationName;
    /// <summary>
    /// Fraction added to the top speed, for example 0.15 for +15%; only the player gets a nonzero
    /// value.
    /// </summary>
    private float bonus;

    protected int capLevel;
    protected int gogglesLevel;

    protected int suitLevel;

    /// <summary>
    /// Index of the last lap before the finish; a lap that pushes loop past it ends the race.
    /// </summary>
    public int loopMax = 1;
    public float underwaterTime = 0.5f;
    public float velocity = 10f;
    public bool autopilot;
    public int loop { get; protected set; }

    public enum State
    {
        kNone,
        kWaitingStart,
        kStart,
        kUnderwater,
        kSwimming,
        kTurn,
        kFinish
    }

    State _state;

    public State state
    {
        get
        {
            return _state;
        }
        protected set
        {
            _state = value;
            if (OnStateChange != null)
            {
                OnStateChange(this);
            }
        }
    }

    public LevelSettings currentLevelSettings;
    public AISettings currentAISettings;

    protected override void Awake()
    {
        base.Awake();
        // Every animator shares the one generated library, so clip names such as "start1_body"
        // resolve the same way on each layer.
        animationCollect =
            SwimmerGenerateAnimation.Instance.animationCollect;
        animBody.Library = animationCollect;
        animSuit.Library = animationCollect;
        animCap.Library = animationCollect;
        animGoggles.Library = animationCollect;
        animSplashes.Library = animationCollect;

        content = animCap.transform.parent;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        bestUnderwaterTime = float.MaxValue;
        loop = 0;
    }

    public Action<float> OnCanTurn;
    public Action<Swimmer> OnStateChange;

    public void StartGame()
    {
        // A level with 4 laps gives loopMax 3, so the fourth wall contact makes loop 4 and
        // triggers the finish.
        loopMax = currentLevelSettings != null
            ? currentLevelSettings.lapsCount - 1
            : 1;

        setState(State.kStart);
        // The dive starts at 30% of the current style's top speed; the underwater decay then
        // lowers it.
        velocity = 0.3f * getMaxV();
    }

    public void AIStart()
    {
        if (currentAISettings != null)
        {
            // Opponents dive only after their configured reaction delay.
            StartCoroutine(
                Macros.Defines.Delay(
                    currentAISettings.jumpDelay, () => { StartGame(); }));
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Movement is frozen during scripted animations; only kUnderwater and kSwimming continue
        // past this check.
        if (state == State.kNone
            || state == State.kWaitingStart || state == State.kStart
            || state == State.kTurn || state == State.kFinish)
        {
            return;
        }
        if (state == State.kUnderwater)
        {
            // The glide slows by 1.5 units per second but never drops below 0.8.
            velocity -= 1.5f * Time.deltaTime;
            velocity = Mathf.Max(velocity, 0.8f);
        }

        if (currentAISettings != null)
        {
            // Opponents ignore the player's speed controls, and this value overwrites the
            // underwater decay. For example, an averageSpeed of 90 with an integer roll of 0 to 4
            // gives 86% to 90% of getMaxV.
            velocity = (currentAISettings.averageSpeed[loop]
                        - UnityEngine.Random.Range(0, 5))
                       / 100f
                       * getMaxV();
        }

        // Multiplying by localScale makes the swimmer move left once flip has negated scale.x.
        transform.Translate(
            Vector3.Scale(Vector3.right, transform.localScale)
            * velocity
            * Time.deltaTime,
            Space.Self);

        // The ray starts 6.3 units ahead of the pivot in the facing direction, so the measured
        // distance is counted from the swimmer's front rather than from its pivot.
        var ray = new Ray(
            transform.position
            + Vector3.Scale(Vector3.right, transform.localScale)
            * 6.3f,
            Vector3.Scale(Vector3.right, transform.localScale));
        RaycastHit hit;
        // Layer mask 1 restricts hits to the Default layer.
        if (Physics.Raycast(ray, out hit, PoolTurnAreaLength, 1)
            && state != State.kTurn)
        {
            if (hit.distance < 0.3f)
            {
                if (++loop > loopMax)
                {
                    setState(State.kFinish);
                }
                else
                {
                    updateSwimmingStyle();
                    setState(State.kTurn);
                    bestUnderwaterTime = Mathf.Min(
                        bestUnderwaterTime, underwaterTime);
                }
            }
            // The state check runs after the lap logic, so no distance is reported on the frame a
            // turn begins, or after the last lap.
            if (OnCanTurn != null && loop < loopMax && !autopilot
                && state != State.kTurn)
            {
                OnCanTurn(hit.distance);
            }
        }
        Debug.DrawRay(ray.origin, ray.direction * PoolTurnAreaLength);
    }

    public void boostVelocity()
    {
        velocity += 0.3f;
        // Each boost adds 0.3, capped at the current style's top speed.
        velocity = Mathf.Min(velocity, getMaxV());
    }

    public void decreaseVelocity()
    {
        velocity *= 0.8f;
        // Each penalty removes 20% of the speed, with a floor of 0.5.
        velocity = Mathf.Max(velocity, 0.5f);
    }

    public float getMaxV()
    {
        // Backstroke is the fallback for any style that none of the branches below handles.
        var maxV = currentLevelSettings != null
            ? currentLevelSettings.backstrokeMaxV
            : kBackstrokeMaxV;
        if (swimmingStyle == SwimmingStyle.Breaststroke)
        {
            maxV = currentLevelSettings != null
                ? currentLevelSettings.breaststrokeMaxV
                : kBreaststrokeMaxV;
        }
        else if (swimmingStyle == SwimmingStyle.Butterfly)
        {
            maxV = currentLevelSettings != null
                ? currentLevelSettings.butterflyMaxV
                : kButterflyMaxV;
        }
        else if (swimmingStyle == SwimmingStyle.Freestyle)
        {
            maxV = currentLevelSettings != null
                ? currentLevelSettings.freestyleMaxV
                : kFreestyleMaxV;
        }

        maxV *= 1f + bonus;

        // Example: freestyle at the default 207 with a bonus of 0.15 gives 238.05, and dividing by
        // 7 gives about 34.
        return maxV / 7f;
    }

    void updateSwimmingStyle()
    {
        if (currentLevelSettings != null)
        {
            // swimmingStyles is indexed by the lap number, so the list needs at least loopMax + 1
            // entries.
            SetSwimmingStyle(currentLevelSettings.swimmingStyles[loop]);
        }
    }

    public virtual void SetSwimmingStyle(SwimmingStyle iSwimmingStyle)
    {
        var prevStyle = swimmingStyle;
        swimmingStyle = iSwimmingStyle;
        var styles = new string[]
        {
            "backstroke", "breaststroke", "butterfly", "freestyle"
        };
        startAnimationName = "start1";
        underwaterAnimationName = "underwater";
        // The cast enum value indexes this array, so the enum order must match these four names.
        swimmingStyleAnimationName = styles[(int)swimmingStyle];
        turnAnimationName = "turn1";

        if (swimmingStyle == SwimmingStyle.Backstroke)
        {
            startAnimationName = "start2";
            underwaterAnimationName = "backstroke_underwater";
            turnAnimationName = "turn2";
        }
        if (swimmingStyle == SwimmingStyle.Breaststroke)
        {
            underwaterAnimationName = "underwater_breaststroke";
        }

        // Switching into or out of backstroke needs its own turn clip, and these names override
        // turn1 or turn2 chosen above.
        if (prevStyle != SwimmingStyle.Backstroke
            && swimmingStyle == SwimmingStyle.Backstroke)
        {
            turnAnimationName = "turn3";
        }
        if (prevStyle == SwimmingStyle.Backstroke
            && swimmingStyle != SwimmingStyle.Backstroke)
        {
            turnAnimationName = "turn4";
        }

        updateItemsLevels();

        // In the base implementation, a turn caused by a wall hit passes briefly through
        // kWaitingStart, which fires OnStateChange and stops coroutines before setState(kTurn)
        // runs.
        setState(State.kWaitingStart);
    }

    protected virtual void setState(State aState)
    {
        // Re-entering the current state is ignored, so its animation is not restarted and no
        // pending transitions are cancelled.
        if (state == aState)
        {
            return;
        }

        state = aState;

        string animation = string.Empty;

        if (state == State.kWaitingStart)
        {
            animation = startAnimationName;
            content.localPosition = new Vector3(-6.36f, 1.78f, -0.2f);
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                content.localPosition = new Vector3(-7.47f, 0.73f, -0.2f);
            }
            // Each branch stops coroutines first, so a delayed transition from the previous state
            // cannot fire after the state has changed.
            StopAllCoroutines();
            PlayAnimation(animation, tk2dSpriteAnimationClip.WrapMode.Single);
        }
        else if (state == State.kStart)
        {
            animation = startAnimationName;
            StopAllCoroutines();
            var animationDuration = PlayAnimation(
                animation, tk2dSpriteAnimationClip.WrapMode.Once);
            // The dive is followed by the glide when the shortest layer clip ends.
            StartCoroutine(
                Macros.Defines.Delay(
                    animationDuration,
                    ()
            =>
                    {
                        setState(State.kUnderwater);
                    }));

            float sfxDelay = 1.75f / 3f;
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                sfxDelay = 6f / 12f;
            }
            StartCoroutine(
                Macros.Defines.Delay(
                    sfxDelay, ()
            => {
                        Singleton<SoundController>.Instance.PlaySFX(
                            SoundController.SFXClips.SplashEntry);
                    }));
        }
        else if (state == State.kUnderwater)
        {
            animation = underwaterAnimationName;
            // The glide starts lower and is tweened up by offset over underwaterTime. For
            // non-backstroke that goes from -0.35 back to 0, which matches the swimming pose.
            content.localPosition = Vector3.down * 0.35f;
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                content.localPosition = Vector3.down * 0.98f;
            }
            var offset = Vector3.up * 0.35f;
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                offset = Vector3.up * 0.75f;
            }
            StopAllCoroutines();
            PlayAnimation(animation, tk2dSpriteAnimationClip.WrapMode.Loop);
            iTween.MoveBy(
                content.gameObject, offset, underwaterTime);
            StartCoroutine(
                    Macros.Defines.Delay(
                    underwaterTime,
                    () =>
                        {
                            setState(State.kSwimming);
                            // Once the glide ends, autopilot is cleared, which turns player
                            // control and OnCanTurn reports back on.
                            autopilot = false;
                        }
                        ));
        }
        else if (state == State.kSwimming)
        {
            Singleton<SoundController>.Instance.PlaySplashes(true);
            animation = swimmingStyleAnimationName;
            content.localPosition = Vector3.zero;
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                content.localPosition = Vector3.up * 0.5f;
            }
            StopAllCoroutines();
            PlayAnimation(animation, tk2dSpriteAnimationClip.WrapMode.Loop);
        }
        else if (state == State.kTurn)
        {
            animation = turnAnimationName;
            content.localPosition = Vector3.zero;
            if (swimmingStyle == SwimmingStyle.Backstroke)
            {
                content.localPosition = Vector3.right * 1.5f;
            }
            StopAllCoroutines();
            var animationDuration = PlayAnimation(
                animation, tk2dSpriteAnimationClip.WrapMode.Once);
            StartCoroutine(
                Macros.Defines.Delay(
                    animationDuration,
                    ()
            =>
                    {
                        // After the turn clip, the scale is mirrored so the swimmer heads the
                        // other way, and the next glide starts.
                        flip();
                        setState(State.kUnderwater);
                    }));
        }
        else if (state == State.kFinish)
        {
            animation = "finish";
            // The finish pose resets the mirroring and places the swimmer at a fixed x, whichever
            // wall it reached.
            transform.localScale = Vector3.one;
            content.localPosition = new Vector3(-5.5f, -1.71f, 0.3f);
            var pos = transform.localPosition;
            pos.x = -11.19076f;
            transform.localPosition = pos;
            StopAllCoroutines();
            PlayAnimation(animation, tk2dSpriteAnimationClip.WrapMode.Single);
        }
    }

    void flip()
    {
        var scale = transform.localScale;
        scale.x = scale.x * -1;
        transform.localScale = scale;
    }

    public bool isControlEnable()
    {
        // Of the seven states, only kSwimming without autopilot passes this check.
        if (state == State.kWaitingStart || state == State.kStart
            || state == State.kTurn || state == State.kNone
            || state == State.kUnderwater || autopilot || state == State.kFinish)
        {
            return false;
        }

        return true;
    }

    protected virtual void updateItemsLevels()
    {
        capLevel = PlayerAttributes.Instance.GetLevelForItem(
            UpgradeItems.Cap);
        gogglesLevel = PlayerAttributes.Instance.GetLevelForItem(
            UpgradeItems.Goggles);
        suitLevel = PlayerAttributes.Instance.GetLevelForItem(
            UpgradeItems.Suits);

        // Only the player earns a gear bonus, from every owned level (0 means none). For example,
        // goggles at 5 plus a suit at 10 gives 0.15. The opponent branch leaves bonus untouched.
        if (currentAISettings == null)
        {
            bonus = 0;
            if (gogglesLevel > 0)
            {
                bonus += UpgradeShopSettings.GetItem(
                    UpgradeItems.Goggles, gogglesLevel).bonus
                         / 100f;
            }
            if (capLevel > 0)
            {
                bonus += UpgradeShopSettings.GetItem(
                    UpgradeItems.Cap, capLevel).bonus
                         / 100f;
            }
            if (suitLevel > 0)
            {
                bonus += UpgradeShopSettings.GetItem(
                    UpgradeItems.Suits, suitLevel).bonus
                         / 100f;
            }
        }
        else
        {
            // Opponent settings are 1-based, and subtracting 1 matches the player's levels, since
            // PlayAnimation adds 1 back.
            capLevel = currentAISettings.cup - 1;
            gogglesLevel = currentAISettings.goggles - 1;
            suitLevel = currentAISettings.suit - 1;
        }
    }

    /// <summary>
    /// Plays the same-named clip on every layer, using the gear level to choose the variant. It
    /// returns the shortest clip length, which callers use to schedule the next state.
    /// </summary>
    private float PlayAnimation(string name,
                                tk2dSpriteAnimationClip.WrapMode mode)
    {
        float shortestDuration = float.MaxValue;
        tk2dSpriteAnimator[] animators =
        {
            animBody, animCap, animGoggles, animSuit, animSplashes
        };
        // Entries line up by index with animators. With capLevel 2 and the name "turn1", the cap
        // layer looks up "turn1_cup3".
        string[] collectionNames =
        {
            "body",
            "cup" + (capLevel + 1),
            "goggles" + (gogglesLevel + 1),
            "suit" + (suitLevel + 1),
            "splashes"
        };
        for (int i = 0; i < animators.Length; i++)
        {
            var fullName = string.Format(
                "{0}_{1}", name, collectionNames[i]);

            animators[i].playAutomatically = false;
            var clip = animators[i].GetClipByName(fullName);
            clip.wrapMode = mode;
            animators[i].Play(clip);
            // Duration is the frame count divided by fps; 18 frames at 12 fps is 1.5 seconds.
            shortestDuration = Mathf.Min(
                shortestDuration,
                clip.frames.Length / clip.fps);
        }

        return shortestDuration;
    }

    /// <summary>
    /// Estimates an opponent's finish time: turn time per turn, plus the dive delay, plus 263 units
    /// per lap at that lap's speed. Every lap uses the current style's top speed. Both settings
    /// objects must be set.
    /// </summary>
    public float GetAIGameTime()
    {
        var dist = 263f;

        var time = (int)currentAISettings.turns
                   * (currentLevelSettings.lapsCount - 1)
                   + currentAISettings.jumpDelay;

        for (int i = 0; i < currentLevelSettings.lapsCount; i++)
        {
            // Example: a speed of 80 with a top speed of about 29.6 gives about 23.7 units per
            // second, so about 11.1 seconds for the lap.
            time += (dist)
                    / (currentAISettings.averageSpeed[i] / 100f * getMaxV());
        }

        return time;
    }

    void OnTriggerEnter(Collider other)
    {
        if (state == State.kNone
            || state == State.kWaitingStart || state == State.kStart
            || state == State.kTurn || state == State.kFinish)
        {
            return;
        }

        // Counts a lap through a trigger collider, with the same finish-or-turn outcome as the
        // wall raycast in Update.
        if (++loop > loopMax)
        {
            setState(State.kFinish);
        }
        else
        {
            updateSwimmingStyle();
            setState(State.kTurn);
            bestUnderwaterTime = Mathf.Min(bestUnderwaterTime, underwaterTime);
        }
    }
}
