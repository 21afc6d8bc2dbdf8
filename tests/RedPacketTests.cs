using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

[Collection(InProcess.Name)]
public class RedPacketScratch
{
    readonly ITestOutputHelper o;
    public RedPacketScratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        PlayerPrefs.DeleteAll();
        File.Delete(Path.Combine(Application.persistentDataPath, "richox.json"));
        new GameObject("GameMain").AddComponent<GameMain>();
        Player.Step(Player.FrameTime);
        Player.Click("btnAgree"); Player.Run(2); Player.Click("btnVisitor"); Player.Run(1);
        float t = 0;
        while (Player.FindPath("AntHB Variant/Collider")?.GetComponent<BoxCollider>()?.enabled != true && t < 20) { Player.Step(Player.FrameTime); t += Player.FrameTime; }
        o.WriteLine("ant in after " + t);
        Image fill = Player.FindPath("AntHB Variant/Canvas/imgFill").GetComponent<Image>();
        o.WriteLine("fill " + fill.fillAmount); Player.Run(15); o.WriteLine("fill " + fill.fillAmount);
        double gold = CurrencyMgr.Instance.Gold;
        WindowMgr.Instance.OpenWindow<VIPBonusWindow>();
        Player.Step(Player.FrameTime);
        o.WriteLine(Player.Screen());
        Player.Click("VIPBonusWindow/BG/btnCollect");
        Player.Run(1);
        o.WriteLine("gold " + gold + " -> " + CurrencyMgr.Instance.Gold);
        Image bar = Player.FindPath("HBPanel/fillBg/fill").GetComponent<Image>();
        o.WriteLine("bar at " + bar.transform.position + " fill " + bar.fillAmount);
        foreach (var p in UnityEngine.Object.FindObjectsOfType<HBFlyProxy>(true)) o.WriteLine("coin " + p.name + " " + p.gameObject.activeSelf + " " + p.transform.position);
        Player.Run(3);
        foreach (var p in UnityEngine.Object.FindObjectsOfType<HBFlyProxy>(true)) o.WriteLine("coin " + p.name + " " + p.gameObject.activeSelf + " " + p.transform.position);
        o.WriteLine(Player.Screen());
    }
}
