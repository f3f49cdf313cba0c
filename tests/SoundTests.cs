using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Looked up on every use, so it always finds the current run's controller.
    /// </summary>
    static AudioController Audio => Object.FindObjectOfType<AudioController>();
    static AudioSource Background => Audio.GetBackground().GetComponent<AudioSource>();

    [Fact]
    public void AudioControllerPlaysNamedClipsOnItsPoolAndBackgroundMusic()
    {
        Host.Begin();
        Host.Utilities();
        var avatar = new GameObject("Avatar");
        avatar.AddComponent<PlaySoundOnAvatarInMenu>();
        new GameObject("SoundTest").AddComponent<SoundTest>();
        Host.Frames();

        // PlaySoundOnAvatarInMenu and SoundTest at their Start
        Assert.True(Audio.Exist("add_points").GetComponent<AudioSource>().isPlaying);
        Assert.False(Audio.Exist("test").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("background_music", Background.clip.name);
        Assert.True(Background.isPlaying && Background.loop && !Background.mute);

        // a clip already on a source plays there; each other clip takes a free source of the ten
        avatar.transform.position = new Vector3(3, 2, 0);
        var pop = Audio.Play("snd_pop", avatar, true, true);
        Assert.Equal("snd_pop", pop.name);
        // The sound moves to the object but is not parented to it. After Destroy it still exists,
        // which Unity's bool conversion on pop checks.
        Assert.Equal(avatar.transform.position, pop.transform.position); // at the object, kept in the pool when the object goes
        Object.Destroy(avatar);
        Assert.True(pop);
        var source = pop.GetComponent<AudioSource>();
        Assert.True(source.isPlaying && source.loop);
        Assert.Equal("snd_pop", source.clip.name);
        Assert.True(pop.GetComponent<SoundController>().IfMultipleScenes());
        // Asking for a clip already on a source returns that source.
        Assert.Same(pop, Audio.Play("snd_pop"));
        var test = Audio.Play("test");
        Assert.Same(Audio.Exist("test"), test);
        var names = new[] { "fail", "flight", "landing", "wind", "snd_button", "new_level", "crowd_fail" };
        // These seven plus add_points, snd_pop and test fill all ten sources.
        var played = names.Select(n => Audio.Play(n)).ToArray();
        Assert.Equal(names, played.Select(p => p.GetComponent<AudioSource>().clip.name));
        Assert.Equal(10, Audio.GetSounds().Select(s => s.GetComponent<AudioSource>()).Count(s => s.isPlaying));
        // With every source busy, Play returns null and does not take a playing source.
        Assert.Null(Audio.Play("money_spend"));      // all ten busy
        Audio.SetPitch(1.5f, pop);
        Assert.Equal(1.5f, source.pitch);

        // StopAllSounds frees the sources
        Assert.Equal(Audio.GetClip("snd_pop"), source.clip);
        // The clip stays on pop's source until it is stopped.
        Audio.StopAllSounds();
        Assert.DoesNotContain(Audio.GetSounds(), s => s.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("money_spend", Audio.Play("money_spend").GetComponent<AudioSource>().clip.name);
        Host.NoExceptions();
    }

    [Fact]
    public void SoundAndMusicFollowThePlayersSwitches()
    {
        Host.Begin();
        Host.Utilities();
        var player = Host.Prefs.playerData;

        // music off: the background plays muted until the switch is on again; MuteBackgroundMusic mutes it anyway
        player.music = false;
        Audio.PlayBackground("background_music");
        Assert.True(Background.isPlaying && Background.mute);
        player.music = true;
        // Setting the flag alone does not unmute; EnableDisableMusic applies it.
        Audio.EnableDisableMusic();
        Assert.False(Background.mute);
        Audio.MuteBackgroundMusic();
        Assert.True(Background.mute);

        // sound off: no clip plays and the sources are muted until the switch is on again; DisableAllSounds mutes them anyway
        player.sound = false;
        // With sound off, Play neither plays nor puts the clip on a source.
        Assert.Null(Audio.Play("snd_button"));
        Assert.Null(Audio.Exist("snd_button"));
        // Mute follows the switch only once EnableDisableAllSounds is called.
        Audio.EnableDisableAllSounds();
        Assert.All(Audio.GetSounds(), s => Assert.True(s.GetComponent<AudioSource>().mute));
        player.sound = true;
        Audio.EnableDisableAllSounds();
        Assert.All(Audio.GetSounds(), s => Assert.False(s.GetComponent<AudioSource>().mute));
        Audio.DisableAllSounds();
        Assert.All(Audio.GetSounds(), s => Assert.True(s.GetComponent<AudioSource>().mute));
        Host.NoExceptions();
    }
}
