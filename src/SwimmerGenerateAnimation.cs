/*
 * Builds one shared animation library at runtime, the first time anything reads it. Each
 * configured sprite collection becomes one looping 12 fps clip named after the collection. The
 * clip has one frame per sprite, in name order. Swimmer looks clips up by names like
 * "start1_body", so collection names must follow that pattern.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExtensionFunctions;

[RequireComponent(typeof(tk2dSpriteAnimation))]
public class SwimmerGenerateAnimation : Singleton<SwimmerGenerateAnimation>
{
    private tk2dSpriteAnimation _animationCollect;

    public tk2dSpriteAnimation animationCollect
    {
        get
        {
            if (_animationCollect == null)
            {
                Generate();
            }
            return _animationCollect;
        }
    }

    [SerializeField]
    private tk2dSpriteCollectionData[] data;

    void Generate()
    {
        _animationCollect = gameObject.GetOrAddComponent<tk2dSpriteAnimation>();
        var clips = new List<tk2dSpriteAnimationClip>();
        foreach (var item in data)
        {
            // Sorting in place changes the collection's own sprite order, so sprite ids afterwards
            // follow alphabetical order; frame order depends on how sprites are named.
            Array.Sort(
                item.spriteDefinitions,
                (first, second)
            =>
                    first.name.CompareTo(second.name));
            var clip = new tk2dSpriteAnimationClip();

            clip.fps = 12f;
            clip.name = item.spriteCollectionName;
            clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
            var frames = new List<tk2dSpriteAnimationFrame>();
            // Frame i shows sprite id i, so the clip plays the sorted sprites in sequence.
            for (int i = 0; i < item.Count; i++)
            {
                var frame = new tk2dSpriteAnimationFrame();
                frame.spriteCollection = item;
                frame.spriteId = i;
                frames.Add(frame);
            }
            clip.frames = frames.ToArray();
            clips.Add(clip);
        }
        _animationCollect.clips = clips.ToArray();
    }
}
