/*
 * Drives one pipe's animations: a keyframed squash-and-stretch of its local scale, a linear slide
 * between an outer point and a resting point, and the fade and pop of its text label. Start builds
 * the keyframe lists and precomputes two pairs of slide endpoints, one for gameplay and one for a
 * cargo view. SetInvasionPositionsToGameplay or SetInvasionPositionsToCargo copies one pair into
 * m_InvasionStartPos and m_InvasionEndPos, which the introduce, invade and evade coroutines then
 * read. Scale playback runs one coroutine per axis, and a shared start timestamp lets a newer run
 * make older ones stop. The public IEnumerator methods only run when a caller passes them to
 * StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPipe : MonoBehaviour
{
    /// <summary>
    /// One keyframe: at TimeVal seconds into the animation the driven axis has local scale
    /// ScaleVal. The segment search in both interpolation methods assumes keys are in ascending
    /// TimeVal order.
    /// </summary>
    private struct TAnimKey
    {
        public float TimeVal;
        public float ScaleVal;
    };

    /// <summary>
    /// Slide distance is c_PipeSizeX normally and c_PipeSizeY when m_InvertedAnimationAxis swaps
    /// the axes.
    /// </summary>
    private const float c_PipeSizeX = 681.0f;
    private const float c_PipeSizeY = 470.0f;
    private const float c_IntroduceAnimDuration = 0.5f;
    private const float c_InvasionAnimDuration = 0.3f;
    private const float c_IntroduceTextFadeInTime = 0.5f;
    private const float c_InvasionTextFadeInTime = 0.3f;
    /// <summary>
    /// Time of the X key with the widest stretch (1.5), which is also where the Y keys start to
    /// stretch.
    /// </summary>
    public const float c_PipeAnimMaxSizeTime = 0.26f;

    /// <summary>
    /// Keyframes for the pipe's main and cross axis. Both lists end at time 1 with scale 1, so a
    /// full run lasts one second and leaves the axis at scale 1.
    /// </summary>
    private List<TAnimKey> m_SuckInXKeys = new List<TAnimKey>();
    private List<TAnimKey> m_SuckInYKeys = new List<TAnimKey>();
    private bool m_GoingToStartPos;
    private bool m_Scaling = false;
    private bool m_InterruptScale = false;
    /// <summary>
    /// When true, the X keys drive local scale y, the Y keys drive x, and the slide uses
    /// c_PipeSizeY.
    /// </summary>
    public bool m_InvertedAnimationAxis = false;

    public GameObject m_TargetObject;
    public GameObject m_PipeText;
    public tk2dSprite m_PipeTextBg;
    public GameObject m_CargoEquivalent;
    public AudioSource m_IntroduceSound;
    public AudioSource m_EvadeSound;

    /// <summary>
    /// Time in the suck-in keys, from 0 to 1, where the next SuckInAnimate begins;
    /// SetSuckInAnimationPos sets it and a finished suck-in run resets it to 0.
    /// </summary>
    private float m_SuckInAnimStartPos;
    /// <summary>
    /// Shared start stamp for the per-axis PlayScaleAnim coroutines; each run compares it with the
    /// value it saw at start to tell when a newer run has replaced it.
    /// </summary>
    private float m_ScaleAnimStartTime;
    private float m_IntroduceAnimStartTime;
    private float m_InvasionAnimStartTime;
    /// <summary>
    /// Active slide endpoints: the pipe slides in from m_InvasionStartPos, the outer point, and
    /// settles at m_InvasionEndPos, the resting point.
    /// </summary>
    private Vector3 m_InvasionStartPos;
    private Vector3 m_InvasionEndPos;
    private Vector3 m_GameplayInvasionStartPos;
    private Vector3 m_GameplayInvasionEndPos;
    private Vector3 m_CargoInvasionStartPos;
    private Vector3 m_CargoInvasionEndPos;
    private Vector3 m_GameplayTextPos;
    private Vector3 m_CargoTextPos;
    private Vector3 m_TargetPosForItems;
    private tk2dTextMesh m_PipeTextMesh;
    private ParticleEmitter m_FumeParticle;
    private ParticleEmitter m_SoakParticle;

    public GameObject m_BackHintLayer;
    public GameObject m_FrontHintLayer;

    // animation keys
    private void Start()
    {
        // X keys: stretch to 1.5 by 0.26 s, undershoot to 0.9 at 0.52 s, settle back to 1 by 0.7 s
        // and hold until 1 s.
        TAnimKey xKey;
        xKey.TimeVal = 0;
        xKey.ScaleVal = 1.0f;
        m_SuckInXKeys.Add(xKey);

        xKey.TimeVal = c_PipeAnimMaxSizeTime;
        xKey.ScaleVal = 1.5f;
        m_SuckInXKeys.Add(xKey);

        xKey.TimeVal = 0.52f;
        xKey.ScaleVal = 0.9f;
        m_SuckInXKeys.Add(xKey);

        xKey.TimeVal = 0.7f;
        xKey.ScaleVal = 1f;
        m_SuckInXKeys.Add(xKey);

        xKey.TimeVal = 1;
        xKey.ScaleVal = 1f;
        m_SuckInXKeys.Add(xKey);

        // Y keys stay at 1 until the X stretch peaks, then bulge to 1.6 at 0.4 s, return to 1,
        // overshoot to 1.1 and settle by 0.9 s.
        TAnimKey yKey;
        yKey.TimeVal = 0;
        yKey.ScaleVal = 1f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = c_PipeAnimMaxSizeTime;
        yKey.ScaleVal = 1f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = 0.4f;
        yKey.ScaleVal = 1.6f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = 0.52f;
        yKey.ScaleVal = 1f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = 0.7f;
        yKey.ScaleVal = 1.1f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = 0.9f;
        yKey.ScaleVal = 1f;
        m_SuckInYKeys.Add(yKey);

        yKey.TimeVal = 1f;
        yKey.ScaleVal = 1f;
        m_SuckInYKeys.Add(yKey);


        m_PipeTextMesh = m_PipeText.GetComponent<tk2dTextMesh>();

        // Without a target object the item target stays at the zero vector.
        if (m_TargetObject)
        {
            m_TargetPosForItems = m_TargetObject.transform.position;
        }

        m_GameplayInvasionStartPos = transform.position;
        // The gameplay outer point lies the slide distance further out along the line from the
        // world origin through the pipe, so sliding in moves toward the origin; its z is then
        // restored to the resting z.
        m_GameplayInvasionEndPos = m_GameplayInvasionStartPos +
                   (m_GameplayInvasionStartPos - new Vector3(0, 0, 0)).normalized *
                   (!m_InvertedAnimationAxis ? c_PipeSizeX : c_PipeSizeY);
        m_GameplayInvasionEndPos.z = m_GameplayInvasionStartPos.z;

        m_CargoInvasionStartPos = m_CargoEquivalent.transform.position;
        // The cargo pair uses the same slide length but takes its direction from a fixed point on
        // the negative y axis in the pipe's own z plane, so the offset lies in x and y only.
        m_CargoInvasionEndPos = m_CargoInvasionStartPos +
                   (m_CargoInvasionStartPos - new Vector3(0, -1723.0f, m_CargoInvasionStartPos.z)).normalized *
                   (!m_InvertedAnimationAxis ? c_PipeSizeX : c_PipeSizeY);

        // Both cargo endpoints are pinned to z 90 whatever the depth of m_CargoEquivalent.
        m_CargoInvasionStartPos.z = 90.0f;
        m_CargoInvasionEndPos.z = 90.0f;

        m_GameplayTextPos = m_PipeText.transform.position;
        // Keeps the label at the same offset from the resting pipe in the cargo view as in
        // gameplay.
        m_CargoTextPos = m_CargoInvasionStartPos + m_GameplayTextPos - m_GameplayInvasionStartPos;

        // Starts with the gameplay pair, as SetInvasionPositionsToGameplay would, but without
        // moving the text or touching the soak emitter.
        m_InvasionEndPos = m_GameplayInvasionStartPos;
        m_InvasionStartPos = m_GameplayInvasionEndPos;

        // Both particle emitters are optional children looked up by name; when a child is absent
        // its field stays null.
        Transform particleTrans = transform.FindChild("VYFOUKNUTI");
        if (particleTrans)
        {
            m_FumeParticle = particleTrans.particleEmitter;
        }

        particleTrans = transform.FindChild("SANI_TRUBEK_oneshot");
        if (particleTrans)
        {
            m_SoakParticle = particleTrans.particleEmitter;
        }
    }

    public Vector3 GetTargetPosForItems()
    {
        return m_TargetPosForItems;
    }

    /// <summary>
    /// Poses the pipe at a given time of the suck-in keys without animating, and stores that time
    /// so the next SuckInAnimate continues from it and ReturnToStartPos rewinds from it.
    /// </summary>
    public void SetSuckInAnimationPos(float time)
    {
        m_SuckInAnimStartPos = time;
        SetScaleAnimPos(m_SuckInXKeys, !m_InvertedAnimationAxis ? 0 : 1, time);
        SetScaleAnimPos(m_SuckInYKeys, !m_InvertedAnimationAxis ? 1 : 0, time);
    }

    /// <summary>
    /// Restarts the suck-in from m_SuckInAnimStartPos; the string-named stop and start let a
    /// repeated call cancel one still running. The fume burst is restarted the same way when
    /// requested.
    /// </summary>
    public void SuckInAnimate(bool withParticle = false)
    {
        StopCoroutine("SuckInAnimateLocal");
        StartCoroutine("SuckInAnimateLocal");
        if (withParticle)
        {
            StopCoroutine("FumeEmit");
            StartCoroutine("FumeEmit");
        }
    }

    public void SetInvasionPositionsToGameplay()
    {
        m_InvasionEndPos = m_GameplayInvasionStartPos;
        m_InvasionStartPos = m_GameplayInvasionEndPos;
        
        m_PipeText.transform.position = m_GameplayTextPos;

        m_SoakParticle.emit = true;
    }

    public void SetInvasionPositionsToCargo()
    {
        m_SoakParticle.emit = false;

        m_InvasionEndPos = m_CargoInvasionStartPos;
        m_InvasionStartPos = m_CargoInvasionEndPos;

        m_PipeText.transform.position = m_CargoTextPos;
    }

    private IEnumerator FumeEmit()
    {
        m_FumeParticle.Emit();
        yield return 0;
    }

    IEnumerator SuckInAnimateLocal()
    {
        m_ScaleAnimStartTime = Time.time;
        // Both axes start in the same frame under the same stamp; waiting on both before clearing
        // m_SuckInAnimStartPos makes the next suck-in start from 0.
        Coroutine c1 = StartCoroutine(PlayScaleAnim(m_SuckInXKeys, !m_InvertedAnimationAxis ? 0 : 1, false, m_SuckInAnimStartPos));
        Coroutine c2 = StartCoroutine(PlayScaleAnim(m_SuckInYKeys, !m_InvertedAnimationAxis ? 1 : 0, false, m_SuckInAnimStartPos));
        yield return c1;
        yield return c2;

        m_SuckInAnimStartPos = 0;
    }

    /// <summary>
    /// Plays the same keys backwards in time, ending at the last key's scale, which equals the
    /// first key's in both lists. The new stamp makes any running suck-in or ejection axes stop at
    /// their next frame.
    /// </summary>
    public void EjectionAnimate()
    {
        m_ScaleAnimStartTime = Time.time;
        StartCoroutine(PlayScaleAnim(m_SuckInXKeys, !m_InvertedAnimationAxis ? 0 : 1, true));
        StartCoroutine(PlayScaleAnim(m_SuckInYKeys, !m_InvertedAnimationAxis ? 1 : 0, true));
    }

    public void SetToInvasionStartPos()
    {
        transform.position = m_InvasionStartPos;
    }

    /// <summary>
    /// Slides from the outer point to the resting point over c_IntroduceAnimDuration while the
    /// ejection scale plays, then plays the introduce sound and fades the label in. Example: 0.25 s
    /// in, the pipe is halfway along the path.
    /// </summary>
    public IEnumerator IntroduceAnimation()
    {
        m_IntroduceAnimStartTime = Time.time;
        EjectionAnimate();

        while (Time.time - m_IntroduceAnimStartTime < c_IntroduceAnimDuration)
        {
            transform.position = m_InvasionStartPos + (m_InvasionEndPos - m_InvasionStartPos) * (Time.time - m_IntroduceAnimStartTime) / c_IntroduceAnimDuration;
            yield return 0;
        }

        // The snap covers the last frame, which stops short of the end.
        transform.position = m_InvasionEndPos;
        m_IntroduceSound.Play();
        StartCoroutine(FadeInPipeText(c_IntroduceTextFadeInTime));
    }

    /// <summary>
    /// Activates the pipe and slides it in over c_InvasionAnimDuration; textAfterMove picks whether
    /// the label fades in during the slide or after it, and ignoreText skips the fade.
    /// </summary>
    public IEnumerator InvadeAnimation(bool textAfterMove, bool ignoreText)
    {
        m_InvasionAnimStartTime = Time.time;

        gameObject.SetActiveRecursively(true);

        if (!textAfterMove && !ignoreText)
        {
            StartCoroutine(FadeInPipeText(c_InvasionTextFadeInTime));
        }

        while (Time.time - m_InvasionAnimStartTime < c_InvasionAnimDuration)
        {
            transform.position = m_InvasionStartPos + (m_InvasionEndPos - m_InvasionStartPos) * (Time.time - m_InvasionAnimStartTime) / c_InvasionAnimDuration;
            yield return 0;
        }
        transform.position = m_InvasionEndPos;

        if (textAfterMove && !ignoreText)
        {
            StartCoroutine(FadeInPipeText(c_InvasionTextFadeInTime));
        }
    }

    /// <summary>
    /// Reverse of InvadeAnimation: plays the evade sound, optionally a fume burst, slides from the
    /// resting point out to the outer point and deactivates the pipe; the label fade-out runs
    /// during the slide or after it.
    /// </summary>
    public IEnumerator EvadeAnimation(bool textAfterMove, bool showParticle)
    {
        m_EvadeSound.Play();

        if (showParticle)
        {
            m_FumeParticle.Emit();
        }

        m_InvasionAnimStartTime = Time.time;
        if (!textAfterMove)
        {
            StartCoroutine(FadeOutPipeText(c_InvasionTextFadeInTime));
        }

        while (Time.time - m_InvasionAnimStartTime < c_InvasionAnimDuration)
        {
            transform.position = m_InvasionEndPos + (m_InvasionStartPos - m_InvasionEndPos) * (Time.time - m_InvasionAnimStartTime) / c_InvasionAnimDuration;
            yield return 0;
        }

        transform.position = m_InvasionStartPos;
        gameObject.SetActiveRecursively(false);

        // The pipe is inactive now and cannot run coroutines, so the label runs the fade.
        if (textAfterMove)
        {
            m_PipeTextMesh.StartCoroutine(FadeOutPipeText(c_InvasionTextFadeInTime));
        }
    }

    /// <summary>
    /// Instant form of EvadeAnimation: jumps out, deactivates and hides the label, with no sound or
    /// particles.
    /// </summary>
    public void EvadePipe()
    {
        transform.position = m_InvasionStartPos;
        gameObject.SetActiveRecursively(false);

        SetPipeTextAlpha(0f);
    }

    /// <summary>
    /// Sets one axis of local scale by linear interpolation between the two keys around time, after
    /// clamping time to the range 0 to the last key's time. Example with the X keys at 0.39: the
    /// search stops at the 0.26 key, actTime is 0.13 of a 0.26 segment, so scale is 1.5 + (0.9 −
    /// 1.5) × 0.5 = 1.2.
    /// </summary>
    private void SetScaleAnimPos(List<TAnimKey> animKeys, int axis, float time)
    {
        Vector3 pos = transform.localScale;

        if (time < 0.0f)
        {
            time = 0.0f;
        }

        if (time > animKeys[animKeys.Count - 1].TimeVal)
        {
            time = animKeys[animKeys.Count - 1].TimeVal;
        }

        // At time 0 the search never advances and the first key's scale is used; at the clamped
        // end the last segment is used with actTime equal to its length.
        int actKey = 0;
        while (time > animKeys[actKey + 1].TimeVal)
        {
            ++actKey;
        }

        float actTime = time - animKeys[actKey].TimeVal;
        float actDur = animKeys[actKey + 1].TimeVal - animKeys[actKey].TimeVal;

        pos[axis] = animKeys[actKey].ScaleVal +
                    (animKeys[actKey + 1].ScaleVal - animKeys[actKey].ScaleVal) * actTime / actDur;

        transform.localScale = pos;
    }

    /// <summary>
    /// Plays one axis of the keys in real time, segment by segment, starting fromTime seconds in.
    /// Reversed runs walk the keys from last to first and mirror their times as duration minus
    /// time, so for the X keys the first reversed segment runs from key 4 to key 3 over 0 to 0.3 s.
    /// </summary>
    private IEnumerator PlayScaleAnim(List<TAnimKey> animKeys, int axis, bool reversed, float fromTime = 0)
    {
        float animDuration = animKeys[animKeys.Count - 1].TimeVal;
        float finishScale = animKeys[animKeys.Count - 1].ScaleVal;
        // Stamp this run belongs to; the check after each frame compares against it.
        float runStartTime = m_ScaleAnimStartTime;

        for (int i = 1; i < animKeys.Count; ++i)
        {
            int actKey = !reversed ? i : (animKeys.Count - 1 - i);
            int predKey = !reversed ? actKey - 1 : actKey + 1;

            float actKeyTime = animKeys[actKey].TimeVal;
            float predKeyTime = animKeys[predKey].TimeVal;
            if (reversed)
            {
                actKeyTime = animDuration - actKeyTime;
                predKeyTime = animDuration - predKeyTime;
            }

            if (fromTime > actKeyTime)
                continue;
            
            float startScale = animKeys[predKey].ScaleVal;
            
            while (fromTime + Time.time - m_ScaleAnimStartTime < actKeyTime)
            {
                // When fromTime falls inside this segment, interpolation starts partway through it
                // rather than at the predecessor key.
                float actTime = fromTime + Time.time - m_ScaleAnimStartTime - predKeyTime;

                Vector3 actScale = transform.localScale;
                actScale[axis] = startScale + (animKeys[actKey].ScaleVal - animKeys[predKey].ScaleVal) *
                                 actTime / (actKeyTime - predKeyTime);
                transform.localScale = actScale;

                yield return 0;

                // A later suck-in or ejection restamps the start time and takes over the axes.
                if (m_ScaleAnimStartTime != runStartTime)
                {
                    yield break;
                }
            }
        }

        // Reached only when no newer run took over; pins the axis to the final key's scale to
        // cover the last frame's shortfall.
        Vector3 finishScaleVec = transform.localScale;
        finishScaleVec[axis] = finishScale;
        transform.localScale = finishScaleVec;
    }

    /// <summary>
    /// Rewinds the suck-in pose to time 0, cancelling any GoToStartPos in progress and clearing its
    /// flag.
    /// </summary>
    public void ReturnToStartPos()
    {
        m_GoingToStartPos = false;
        StopCoroutine("GoToStartPosLocal");
        StartCoroutine("ReturnToStartPosLocal");
    }

    public void GoToStartPos(float pos)
    {
        StopCoroutine("ReturnToStartPosLocal");
        StartCoroutine("GoToStartPosLocal", pos);
    }

    private IEnumerator ReturnToStartPosLocal()
    {
        StopCoroutine("ReturnToStartPosLocal");
        // Rewinds at real speed: the rewind lasts as many seconds as the stored position, and a
        // stored 0 skips straight to the final pose.
        float totalTime = m_SuckInAnimStartPos;
        float startTime = Time.time;
        while (Time.time - startTime < totalTime)
        {
            SetSuckInAnimationPos(totalTime * (1f - (Time.time - startTime) / totalTime));
            yield return 0;
        }
        SetSuckInAnimationPos(0f);
    }

    public bool IsGoingToStartPos()
    {
        return m_GoingToStartPos;
    }

    /// <summary>
    /// Advances the pose from 0 to pos at real speed, since pos × elapsed / pos is just the elapsed
    /// time, with IsGoingToStartPos true meanwhile; a pos of 0 or less sets the pose at once.
    /// </summary>
    private IEnumerator GoToStartPosLocal(float pos)
    {
        m_GoingToStartPos = true;
        StopCoroutine("GoToStartPosLocal");
        float startTime = Time.time;
        while (Time.time - startTime < pos)
        {
            SetSuckInAnimationPos(pos * (Time.time - startTime) / pos);
            yield return 0;
        }
        SetSuckInAnimationPos(pos);
        m_GoingToStartPos = false;
    }

    /// <summary>
    /// Applies the alpha to the label and its background; the background also takes the label's
    /// RGB. Commit makes the tk2d text mesh rebuild with the new colour.
    /// </summary>
    public void SetPipeTextAlpha(float val)
    {
        Color meshColor = m_PipeTextMesh.color;
        meshColor.a = val;
        m_PipeTextMesh.color = meshColor;
        m_PipeTextMesh.Commit();

        m_PipeTextBg.color = meshColor;
    }

    /// <summary>
    /// Scales the label to targetScale over time seconds. A call made while another is scaling
    /// raises m_InterruptScale, which makes the first call stop at its next frame and leaves the
    /// newer call to finish and clear both flags.
    /// </summary>
    public IEnumerator ScalePipeText(float targetScale, float time)
    {
        bool firstScale = !m_Scaling;

        float startTime = Time.time;
        Vector3 startPosition = m_PipeTextMesh.transform.position;
        Vector3 centerDirection = new Vector3(startPosition.x, startPosition.y, 0.0f);
        centerDirection.Normalize();

        m_Scaling = true;
        if (!firstScale)
        {
            m_InterruptScale = true;
        }
        float startScale = m_PipeTextMesh.transform.localScale.x;

        while (Time.time - startTime < time)
        {
            if (firstScale && m_InterruptScale)
            {
                yield break;
            }
            float phase = (Time.time - startTime)/time;

            float scale = startScale + (targetScale - startScale)*phase;
            m_PipeTextMesh.transform.localScale = new Vector3(scale, scale, 1);

            yield return 0;
        }

        m_PipeTextMesh.transform.localScale = new Vector3(targetScale, targetScale, 1);
        m_Scaling = false;
        m_InterruptScale = false;
    }

    /// <summary>
    /// Fades the label in with a pop: alpha rises linearly while sin(phase² × π) goes 0 → 1 → 0,
    /// peaking at phase ≈ 0.71, which drives scale from 0.8 up to 1.6 and back and pulls the label
    /// up to 50 units toward the origin in x and y. Example: phase 0.5 gives sin(0.25π) ≈ 0.71 and
    /// scale ≈ 1.37.
    /// </summary>
    public IEnumerator FadeInPipeText(float time)
    {
        float startTime = Time.time;
        Vector3 startPosition = m_PipeTextMesh.transform.position;
        Vector3 centerDirection = new Vector3(startPosition.x, startPosition.y, 0.0f);
        centerDirection.Normalize();

        while (Time.time - startTime < time)
        {
            float phase = (Time.time - startTime)/time;
            float periodicPhase = Mathf.Sin(phase*phase*Mathf.PI);

            float scale = 0.8f*(1f + periodicPhase);

            m_PipeTextMesh.transform.localScale = new Vector3(scale, scale, 1);
            m_PipeTextMesh.transform.position = startPosition - 50f*periodicPhase*centerDirection;

            SetPipeTextAlpha(phase);

            yield return 0;
        }

        // The end snaps to scale 1 rather than the 0.8 the curve returns to, and restores the
        // start position.
        m_PipeTextMesh.transform.localScale = Vector3.one;
        m_PipeTextMesh.transform.position = startPosition;
        SetPipeTextAlpha(1f);
    }

    /// <summary>
    /// Lowers alpha linearly from 1 to 0 over time seconds and ends at exactly 0.
    /// </summary>
    public IEnumerator FadeOutPipeText(float time)
    {
        float startTime = Time.time;

        while (Time.time - startTime < time)
        {
            SetPipeTextAlpha(1f - 1f*((Time.time - startTime)/time));

            yield return 0;
        }

        SetPipeTextAlpha(0f);
    }

    /// <summary>
    /// Hints are toggled through their renderers only; the objects stay active.
    /// </summary>
    public void ShowHint()
    {
        m_BackHintLayer.renderer.enabled = true;
        m_FrontHintLayer.renderer.enabled = true;
    }
    public void HideHint()
    {
        m_BackHintLayer.renderer.enabled = false;
        m_FrontHintLayer.renderer.enabled = false;
    }
    /// <summary>
    /// Both hint layers get the back layer's colour with the new alpha, so the front layer's own
    /// RGB is replaced.
    /// </summary>
    public void SetHintAlpha(float v)
    {
        Color c = m_BackHintLayer.renderer.material.color;
        c.a = v;

        m_BackHintLayer.renderer.material.color = c;
        m_FrontHintLayer.renderer.material.color = c;
    }
}
