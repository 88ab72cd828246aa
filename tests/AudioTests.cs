/*
 * Drives the game's audio by stepping frames and checks music fade-in and crossfade, one-shot and
 * looping sound effects, random clip choice for a name, and warnings for unknown names. Each test
 * starts a scene with Play.Start, takes sources from the MusicManager and SoundManager objects,
 * and asserts on their AudioSource state; AudioSources gathers the sources on an object and its
 * direct children.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void MusicFadesInAndCrossfades()
    {
        Play.Start(0);
        var music = Play.Get<AudioSource>("MusicManager");
        // The fade-in starts late: the music is silent at frame 15, partway up at frame 45 and
        // full at frame 75.
        Play.Frames(15);
        Assert.False(music.isPlaying);
        Play.Frames(30);
        Assert.Equal("Calm", music.clip.name);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Play.Frames(30);
        Assert.Equal(1f, music.volume);

        // The music zone at the far floor switches to the tense track.
        Play.Get<CheckpointHandler>("Checkpoints").TeleportToCheckpoint(1);
        // Twenty frames after the teleport, Calm still plays at a middle volume, so the old track
        // fades out before Tense starts about 30 frames later.
        Play.Frames(20);
        Assert.Equal("Calm", music.clip.name);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Play.Frames(30);
        Assert.Equal("Tense", music.clip.name);
        Assert.True(music.isPlaying);

        // The result of this Take is dropped; the warning is read from the next Take, after the
        // call.
        Play.Take();
        MusicManager.Instance.PlayMusic("Nope");
        Assert.Contains("Warning: Music track not found: Nope", Play.Take());
        // An unknown name still ends what was playing: 70 frames on, the music source is stopped.
        Play.Frames(70);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void SoundEffectsPlayOnTheirSources()
    {
        Play.Start();
        var sounds = SoundManager.Instance;
        var sfx2D = Play.Get<AudioSource>("SoundManager");
        var pool = Play.Find("SoundManager").AudioSources();
        // The helper's list includes the 2D source itself, so ten pooled sources remain once it is
        // excluded.
        Assert.Equal(10, pool.Count(s => s != sfx2D));

        sounds.PlaySFX2D("MaskDrag");
        Assert.Same(sfx2D, pool.Single(s => s.isPlaying));
        // Given a pitch and volume, the sound lands on a pooled source rather than the 2D one and
        // keeps both values.
        sounds.PlaySFX2D("MaskCharge", 1.5f, 0.5f);
        var pooled = pool.Single(s => s.isPlaying && s != sfx2D);
        Assert.Equal(("MaskCharge", 1.5f, 0.5f), (pooled.clip.name, pooled.pitch, pooled.volume));

        // Each 3D sound stays where it was played.
        sounds.PlaySFX3D("Land", new Vector3(3, 1));
        var land = pool.Single(s => s.isPlaying && s.clip.name == "Land");
        sounds.PlaySFX3D("MaskDrag", new Vector3(-3, 1));
        Assert.Equal(new Vector3(3, 1), land.transform.position);
        // MaskCharge, Land and MaskDrag each hold their own pooled source; the second 3D sound
        // took a new source instead of moving Land's.
        Assert.Equal(3, pool.Count(s => s.isPlaying && s != sfx2D));

        sounds.StartSFX2DLoop("MaskHum");
        var hum = pool.Single(s => s.isPlaying && s.loop);
        Play.Frames(90);
        Assert.True(hum.isPlaying);
        Assert.Equal(new[] { "MaskHum" }, pool.Where(s => s.isPlaying).Select(s => s.clip.name));
        sounds.EndSFX2DLoop("MaskHum");
        Assert.False(hum.isPlaying);

        var other = Play.Find("Sign").AddComponent<AudioSource>();
        // The caller's source is used, made fully 3D and given pitch 2; at that pitch the clip has
        // ended within 20 frames.
        sounds.PlaySFX3D("MaskDisperse", other, 2f);
        Assert.Equal((true, 1f, 2f), (other.isPlaying, other.spatialBlend, other.pitch));
        Play.Frames(20);
        Assert.False(other.isPlaying);

        sounds.FadeInSFX(hum, 1f);
        // Thirty frames is about halfway through the 1-second fade, because a frame lasts about
        // 1/60 s, as the projectile lifetime check in CombatTests shows.
        Play.Frames(30);
        Assert.InRange(hum.volume, 0.3f, 0.7f);
        sounds.FadeOutSFX(hum, 0.5f);
        // Thirty-one frames outlast the 0.5-second fade-out; the source is then stopped, but its
        // volume is back in the middle range rather than at zero.
        Play.Frames(31);
        Assert.False(hum.isPlaying);
        Assert.InRange(hum.volume, 0.3f, 0.7f);

        sounds.PlaySFX2D("Land");
        sounds.StartSFX2DLoop("MaskHum");
        sounds.StopAllSFX();
        Assert.DoesNotContain(pool, s => s.isPlaying);
        Assert.False(Play.Get<AudioSource>("MusicManager").isPlaying);
    }

    [Fact]
    public void NamesPickAnyOfTheirClipsAndUnknownNamesWarn()
    {
        Play.Start();
        var library = Play.Get<SoundLibrary>("SoundManager");
        // With sixty draws, the chance of never drawing one of the two Jump clips is negligible.
        var names = Enumerable.Range(0, 60).Select(_ => library.GetClipFromName("Jump").name).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { "Jump0", "Jump1" }, names);

        Play.Take();
        SoundManager.Instance.PlaySFX2D("Nope");
        SoundManager.Instance.PlaySFX3D("Nope", Vector3.zero);
        // Splitting on the warning text counts how often it occurs: once per call, twice in all.
        Assert.Equal(2, Play.Take().Split("Warning: Sound effect not found: Nope").Length - 1);
        Assert.DoesNotContain(Play.Find("SoundManager").AudioSources(), s => s.isPlaying);
    }

    [Fact]
    public void LoopsKeepTheirSourceEndOnAnyClipAndNeedAFreeSource()
    {
        Play.Start(0);
        var sounds = SoundManager.Instance;
        var sfx2D = Play.Get<AudioSource>("SoundManager");
        var sources = Play.Find("SoundManager").AudioSources();

        // A one-shot by name leaves a loop on the 2D source playing and does not loop itself.
        sounds.StartSFX2DLoop("MaskHum");
        sounds.PlaySFX2D("MaskDrag");
        Assert.Equal(("MaskHum", true), (sfx2D.clip.name, sfx2D.isPlaying));
        Assert.False(sources.Single(s => s.clip?.name == "MaskDrag").loop);
        sounds.EndSFX2DLoop("MaskHum");
        Assert.False(sfx2D.isPlaying);

        // Whichever of its clips loops, ending the sound stops it.
        for (int i = 0; i < 20; i++)
        {
            // Jump has several clips, so repeating start and end covers whichever clip the loop
            // picked.
            sounds.StartSFX2DLoop("Jump");
            sounds.EndSFX2DLoop("Jump");
        }
        Assert.DoesNotContain(sources, s => s.isPlaying && s.loop);

        // With every pooled source busy, no loop starts.
        for (int i = 0; i < 10; i++) sounds.PlaySFX3D("MaskHum", Vector3.zero);
        // The ten 3D sounds fill every pooled source, so this loop finds none free and does not
        // start.
        sounds.StartSFX2DLoop("Jump");
        Assert.DoesNotContain(sources, s => s.isPlaying && s.loop);
    }
}

/// <summary>
/// Scans every AudioSource in the scene and keeps those on the object or parented directly to it,
/// so grandchildren are missed.
/// </summary>
static class AudioSourceList
{
    /// <summary>The sources on the object and on its children.</summary>
    public static System.Collections.Generic.List<AudioSource> AudioSources(this GameObject g) =>
        Object.FindObjectsOfType<AudioSource>().Where(s => s.gameObject == g || s.transform.parent == g.transform).ToList();
}
