/*
 * Checks the edit-mode preview of ProxyResource and the gizmo of ProxySpawnPoint. With
 * Application.isPlaying off, each proxy keeps a preview of its prefab under a shared
 * ProxyResourceParent object. It copies its transform onto that preview each frame and takes back
 * moves made to the preview. The parent exists only while some preview does.
 */
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class ProxyTests : System.IDisposable
{
    /// <summary>
    /// The tests switch Application.isPlaying off, and xUnit calls Dispose after each test, so this
    /// restores it for the next one.
    /// </summary>
    public void Dispose() => Application.isPlaying = true;

    static ProxyResource Proxy(string prefab)
    {
        ProxyResource proxy = TestScene.Make("Proxy", null, typeof(ProxyResource)).GetComponent<ProxyResource>();
        // Prefab names are looked up under this folder; "NONE" in the second test matches no
        // prefab.
        proxy.m_prefabName = "Buildings/CONSTRUCTION/" + prefab;
        return proxy;
    }

    [Fact]
    public void ResourceProxyPreviewsPrefabAndSyncsBothWays()
    {
        TestScene.Reset();
        Application.isPlaying = false;
        ProxyResource proxy = Proxy("ROAD_UPGRADE");
        proxy.transform.position = new Vector3(10, 0, 5);
        TestScene.Run(1);
        Transform preview = GameObject.Find("ProxyResourceParent").transform.GetChild(0);
        Assert.Equal(new Vector3(10, 0, 5), preview.localPosition);

        proxy.transform.rotation = Quaternion.Euler(0, 90, 0);
        TestScene.Run(1);
        // A 90 degree yaw turns forward into right.
        Assert.Equal(Vector3.right, preview.localRotation * Vector3.forward);
        proxy.transform.parent = TestScene.Make("Group").transform;
        TestScene.Run(1);
        proxy.transform.parent.position = new Vector3(0, 0, 4);
        TestScene.Run(1);
        // The preview follows the proxy's world position: its own (10, 0, 5) offset by the group's
        // (0, 0, 4).
        Assert.Equal(new Vector3(10, 0, 9), preview.localPosition);
        preview.localPosition = new Vector3(1, 2, 3);
        TestScene.Run(1);
        // A move made to the preview is copied back onto the proxy.
        Assert.Equal(new Vector3(1, 2, 3), proxy.transform.position);

        Object.DestroyImmediate(proxy.gameObject);
        // Destroying the only proxy also destroys the shared parent.
        Assert.Null(GameObject.Find("ProxyResourceParent"));
    }

    [Fact]
    public void ParentStaysUntilLastPreviewAndUnknownPrefabLeavesNone()
    {
        TestScene.Reset();
        Application.isPlaying = false;
        ProxyResource first = Proxy("UPGRADE");
        ProxyResource last = Proxy("UPGRADE");
        TestScene.Run(1);
        Object.DestroyImmediate(first.gameObject);
        Transform parent = GameObject.Find("ProxyResourceParent").transform;
        Assert.Equal(1, parent.childCount);

        last.m_prefabName = "NONE";
        TestScene.Run(1);
        // An unknown prefab removes the existing preview rather than keeping it.
        Assert.Equal(0, parent.childCount);
        Object.DestroyImmediate(last.gameObject);
        Assert.True(parent == null);
    }

    [Fact]
    public void SpawnPointDrawsCrossInTeamColour()
    {
        TestScene.Reset();
        ProxySpawnPoint point = TestScene.Make("Spawn", null, typeof(ProxySpawnPoint)).GetComponent<ProxySpawnPoint>();
        point.transform.position = new Vector3(100, 0, 0);
        point.m_teamIndex = 1;
        point.SendMessage("OnDrawGizmos");
        Vector3 bar = new Vector3(25, 0, 0);
        Assert.All(Gizmos.records, r => Assert.Equal(Color.red, r.color));
        // The arm (25, 0, 0) ends 25 times cos 45, about 17.68, along each axis from (100, 0, 0).
        // The first bar is therefore turned 45 degrees about y and the second 135 degrees.
        Assert.Equal(new Vector3(117.67767f, 0, -17.67767f), Gizmos.records[0].matrix.MultiplyPoint(bar));
        Assert.Equal(new Vector3(82.32233f, 0, -17.67767f), Gizmos.records[1].matrix.MultiplyPoint(bar));

        point.m_teamIndex = 7;
        point.SendMessage("OnDrawGizmos");
        // Team index 7 is expected to draw red as well.
        Assert.Equal(Color.red, Gizmos.records[3].color);
    }
}
