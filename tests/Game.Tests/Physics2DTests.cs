using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests that run frames share one collection and never run in parallel.
[Collection("Engine")]
public class Physics2DTests
{
    private class TriggerLog : MonoBehaviour
    {
        public readonly List<string> entered = new List<string>();

        private void OnTriggerEnter2D(Collider2D other)
        {
            entered.Add(other.name);
        }
    }

    [Fact]
    public void LayerManagerCollisionSwitchGovernsMaskAndTriggerMessages()
    {
        EngineLoop.Reset();
        const int zoneLayer = 8, bodyLayer = 9;

        // The game's own switch turns the layer pair off; its mask query reads it back from Physics2D.
        LayerManager.EnableCollision(zoneLayer, 1 << bodyLayer, false);
        Assert.False(LayerManager.MaskContains(LayerManager.GetCollisionMask(zoneLayer), bodyLayer));
        Assert.True(LayerManager.MaskContains(LayerManager.GetCollisionMask(zoneLayer), zoneLayer));

        var zone = new GameObject("zone") { layer = zoneLayer };
        var trigger = zone.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        TriggerLog log = zone.AddComponent<TriggerLog>();
        var body = new GameObject("body") { layer = bodyLayer };
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Rigidbody2D>();

        EngineLoop.RunFrames(3);
        Assert.Empty(log.entered);

        LayerManager.EnableCollision(zoneLayer, 1 << bodyLayer, true);
        EngineLoop.RunFrames(3);
        Assert.Equal(new[] { "body" }, log.entered);
    }
}
