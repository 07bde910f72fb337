// Stand-in for LeanTween, the tweening plug-in, as src/ uses it on OnGUI rects: LeanTween.move slides
// an LTRect to a point over a span of Time.time, and reading x or rect gives where it is now.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTRect
{
    readonly float width, height;
    Vector2 from, to;
    double start, duration;
    internal LeanTweenType ease;

    public LTRect(float x, float y, float width, float height)
    {
        from = to = new Vector2(x, y);
        this.width = width;
        this.height = height;
    }

    public float x => Place().x;
    public Rect rect
    {
        get
        {
            var place = Place();
            return new Rect(place.x, place.y, width, height);
        }
    }

    internal void MoveTo(Vector2 target, float time)
    {
        from = Place();
        to = target;
        start = Time.now;
        duration = time;
        ease = LeanTweenType.linear;
    }

    Vector2 Place()
    {
        float done = duration <= 0 ? 1 : (float)Math.Min(1, (Time.now - start) / duration);
        if (ease == LeanTweenType.easeOutQuad) done = 1 - (1 - done) * (1 - done);
        return new Vector2(from.x + (to.x - from.x) * done, from.y + (to.y - from.y) * done);
    }
}

public class LTDescr
{
    internal LTRect target;

    public LTDescr setEase(LeanTweenType ease)
    {
        target.ease = ease;
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr move(LTRect ltRect, Vector2 to, float time)
    {
        ltRect.MoveTo(to, time);
        return new LTDescr { target = ltRect };
    }
}
