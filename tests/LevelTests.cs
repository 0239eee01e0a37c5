using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelTests : Session
{
    readonly ITestOutputHelper o;
    public LevelTests(ITestOutputHelper o) { this.o = o; }
    string St() { var c = CharControl.info; var s = c.states; return $"t={Time.time:0.00} x={c.transform.position.x:0.00} y={c.transform.position.y:0.00} z={c.transform.position.z:0.00} e={c.energy:0.00} h={c.controller.height} ctl={c.controlPlayer} spr={s.sprinting} j={s.jumped} j2={s.jumpedTwice} sl={s.sliding} ps={s.powerSliding} roll={s.rolling} camx={Camera.main.transform.position.x:0.0} ts={Time.timeScale}"; }

    void Go() { Do("wait 2.5", "tap Play", "wait 1", "tap Level1"); }
    void RunTo(float x) { while (CharControl.info.transform.position.x < x && Time.time < 200) Do("wait 0.02"); }
    void Trace(float secs, float step = 0.1f) { for (float t = 0; t < secs; t += step) { Do("wait " + step); o.WriteLine(St()); } }

    [Fact]
    public void ExploreBarrel()
    {
        Go(); Do("wait 6"); RunTo(150); Do("axis -1", "wait 0.45", "axis 0"); o.WriteLine(St());
        RunTo(156); Do("tap Distance", "tap Distance"); Trace(2.5f, 0.1f);
        o.WriteLine(Do("show"));
    }
    [Fact]
    public void ExploreExplosive()
    {
        Go(); Do("wait 6"); RunTo(150); Do("axis 1", "wait 0.45", "axis 0"); o.WriteLine(St());
        Trace(3f, 0.2f);
        o.WriteLine(Do("show")); o.WriteLine(""+Find("Explosion").GetComponent<ParticleSystem>());
        Do("tap UseLife"); Trace(2f, 0.2f); o.WriteLine(Do("show"));
    }
    [Fact]
    public void ExploreTriggered()
    {
        Go(); Do("wait 6"); RunTo(179); o.WriteLine(St());
        for (int i=0;i<8;i++){ Do("wait 0.1"); o.WriteLine(St()+$" saw={Find("Saw").GetComponent<Saw>().activate} blade={Find("Blade").transform.position.y:0.0} skel={Find("Skeleton").GetComponent<Renderer>().enabled} oct={Find("Octopus").GetComponent<SkinnedMeshRenderer>().enabled} mast={Find("Mast").GetComponent<Collider>().enabled} bar={Find("DeckBarrel0").GetComponent<Rigidbody>().isKinematic}");}
    }
    [Fact]
    public void ExploreRock()
    {
        Saved(("Lives", 2));
        Go(); Do("wait 6"); RunTo(58); Do("axis 1", "wait 0.45", "axis 0"); o.WriteLine(St());
        Trace(2f, 0.2f);
        o.WriteLine(Do("show"));
    }
    [Fact]
    public void ExploreCannon()
    {
        Go(); Do("wait 6"); RunTo(214); Do("axis 1", "wait 0.45", "axis 0"); o.WriteLine(St());
        Trace(4, 0.2f);
        RunTo(255); Trace(2, 0.1f);
        RunTo(278); Trace(1.5f, 0.1f);
        o.WriteLine(Do("show"));
    }
    [Fact]
    public void ExploreSpring()
    {
        Go(); Do("wait 6"); RunTo(214); Do("axis -1", "wait 0.45", "axis 0"); o.WriteLine(St());
        Trace(6, 0.2f);
        o.WriteLine(Do("show"));
    }
}
