/*
 * Registers the rocket-part prefabs. Each of the six types in the table gets ids 1 to 7, whose
 * stats are the type's base values scaled linearly by id and priced from a fixed list, and one
 * Robot part is added by hand. Part builds each prefab inside an asset lambda that captures its
 * stats, and stores the object in the resources under a lower-case name.
 */
using UnityEngine;

public static partial class Scenes
{
    // Per type: mass, force, oil, oil cost, turn speed, offset on the rocket, and size. Ids 1 to 7
    // grow: mass slowly, force faster, fuel fastest, so better parts climb higher.
    static readonly (RocketItemType type, float mass, float force, float oil, float oilCost, float angle, Vector2 offset, Vector2 size)[] parts = {
        (RocketItemType.Head, 200, 0, 0, 0, 2, new Vector2(0, 1.5f), new Vector2(1, 1)),
        (RocketItemType.Body, 500, 40, 100, 5, 2, new Vector2(0, 0), new Vector2(1.2f, 2)),
        (RocketItemType.Tail, 400, 60, 80, 5, 2, new Vector2(0, -1.75f), new Vector2(1.2f, 1.5f)),
        (RocketItemType.HeadPusher, 100, 15, 60, 3, 1, new Vector2(-0.8f, 1.2f), new Vector2(0.4f, 0.8f)),
        (RocketItemType.Pusher, 150, 25, 60, 4, 1, new Vector2(0.8f, -1.2f), new Vector2(0.4f, 1.2f)),
        (RocketItemType.Empennage, 80, 0, 0, 0, 4, new Vector2(-0.8f, -1.9f), new Vector2(0.5f, 0.5f)),
    };
    /// <summary>
    /// The price is prices[id - 1], so id 1 costs 100 and id 7 costs 6000.
    /// </summary>
    static readonly float[] prices = { 100, 200, 400, 800, 1500, 3000, 6000 };

    /// <summary>The 43 rocket parts, as prefabs under Prefabs/RocketItems/.</summary>
    static void RegisterRocketParts()
    {
        // Each stat grows by a fixed fraction of its base per id step; for the Body at id 3 that
        // is mass 500 × 1.5 = 750, force 40 × 2.2 = 88, oil 100 × 4 = 400, oil cost 5 × 1.6 = 8
        // and turn 2 × 1.4 = 2.8.
        foreach (var p in parts)
            for (int id = 1; id <= 7; id++)
                Part(p.type, id, p.mass * (1 + 0.25f * (id - 1)), p.force * (1 + 0.6f * (id - 1)), p.oil * (1 + 1.5f * (id - 1)),
                    p.oilCost * (1 + 0.3f * (id - 1)), p.angle * (1 + 0.2f * (id - 1)), prices[id - 1], p.offset, p.size);
        // The Robot exists only as id 1, and its price is 0.
        Part(RocketItemType.Robot, 1, 100, 5, 40, 4, 2, 0, new Vector2(0, 0.2f), new Vector2(0.8f, 0.8f));
    }

    static void Part(RocketItemType type, int id, float mass, float force, float oil, float oilCost, float angle, float price, Vector2 offset, Vector2 size)
    {
        // For example rocket_headpusher_2; CenterScene builds the same path to load each part.
        string name = "rocket_" + type.ToString().ToLower() + "_" + id;
        EngineHost.BuildAssets(() =>
        {
            var g = Make.Obj(name);
            g.tag = "Rocket";
            Make.Sprite(g, size.x, size.y, collider: true);
            var item = g.AddComponent<RocketItem>();
            (item.itemType, item.itemId, item.mass, item.force, item.oil, item.oilCost, item.angleVelocity, item.price, item.offset) =
                (type, id, mass, force, oil, oilCost, angle, price, offset);
            // Only parts with thrust get an inactive fire and a smoke emitter at their bottom
            // edge, -size.y / 2; the Head and Empennage rows have force 0 at every id and get
            // neither.
            if (force > 0)
            {
                Make.Obj("fire", g.transform, 0, -size.y / 2).SetActive(false);
                Make.Obj("smoke", g.transform, 0, -size.y / 2).AddComponent<ParticleSystem>();
            }
            EngineHost.resources["Prefabs/RocketItems/" + name] = g;
        });
    }
}
