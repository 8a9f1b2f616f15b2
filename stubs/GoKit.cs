// Stand-in for the tween plug-in (not this project's code): a tween sets its end values by
// property or field name once its duration has passed; nothing moves in between.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { QuadInOut }

public enum GoLoopType { PingPong }

public class GoTweenConfig
{
    internal readonly List<(string name, object value)> properties = new List<(string, object)>();
    internal int iterations = 1;

    public GoTweenConfig colorProp(string propertyName, Color endValue) => Add(propertyName, endValue);

    public GoTweenConfig localPosition(Vector3 endValue) => Add("localPosition", endValue);

    public GoTweenConfig scale(float endValue) => Add("localScale", Vector3.one * endValue);

    public GoTweenConfig setEaseType(GoEaseType easeType) => this;

    public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.iterations = iterations;
        return this;
    }

    GoTweenConfig Add(string name, object value)
    {
        properties.Add((name, value));
        return this;
    }
}

public class GoTween
{
    bool destroyed;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        // An endless loop never ends; a ping-pong with an even count ends where it started.
        if (config.iterations < 0)
            return;
        bool backToStart = config.iterations % 2 == 0;
        foreach ((string name, object value) in config.properties)
        {
            MemberInfo member = target.GetType().GetMember(name)[0];
            object end = backToStart ? Get(target, member) : value;
            Run.After(duration * config.iterations, () =>
            {
                if (destroyed)
                    return;
                if (member is PropertyInfo property)
                    property.SetValue(target, end);
                else
                    ((FieldInfo) member).SetValue(target, end);
            });
        }
    }

    static object Get(object target, MemberInfo member) =>
        member is PropertyInfo property ? property.GetValue(target) : ((FieldInfo) member).GetValue(target);

    public void destroy() => destroyed = true;
}

public static class Go
{
    public static GoTween to(object target, float duration, GoTweenConfig config) => new GoTween(target, duration, config);
}
