using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests share: the start's assets and prefabs, and a few short ways to build and run.</summary>
public abstract class Play
{
    static Play() => Scenes.Register();

    protected static GameObject Ground(float x = 0f, float width = 60f) => Scenes.Box("Ground", new Vector2(x, -0.5f), new Vector2(width, 1f));

    protected static T Spawn<T>(GameObject prefab, float x, float y) =>
        Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity).GetComponent<T>();

    protected static Dictionary<string, float> Axis(string name, float value) => new Dictionary<string, float> { { name, value } };

    /// <summary>Runs frames and gives the highest y each transform reached.</summary>
    protected static float[] Peaks(int frames, params Component[] components)
    {
        var peaks = System.Array.ConvertAll(components, c => c.transform.position.y);
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            for (int j = 0; j < components.Length; j++) peaks[j] = System.Math.Max(peaks[j], components[j].transform.position.y);
        }
        return peaks;
    }

    protected static float Peak(Component component, int frames) => Peaks(frames, component)[0];
}
