/*
 * Plays the game's music through audio sources on objects assigned in the editor: a pause track
 * and a cargo pause track, gameplay tracks, an uplifter track and a round-end track.
 * PlayGameplayTrack starts a track as an intro, and FixedUpdate notices when that intro stops
 * while unpaused and moves on to the source on its first child. m_MusicOff only holds back Play
 * calls, so state and current-source fields keep updating. Each gameplay or uplifter source that
 * is started gets m_Pitch.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMusic : MonoBehaviour {
	public	List<GameObject>	m_GameplayTracks;
	public	GameObject			m_GamePauseTrack;
	public	GameObject			m_GamePauseCargoTrack;
	public	GameObject			m_UplifterTrack;
	public	GameObject			m_RoundEndTrack;

	private	bool				m_GameplayMusicPaused;
	private	int					m_ActGameplayTrackIndex;
	private	GameObject			m_ActGameplayMusicAudio;
	private	GameObject			m_ActUplifterMusicAudio;
	private	bool				m_PlayingGameplayIntro;
	private	bool				m_UplifterStarted;
    private bool                m_MusicOff;
    private float               m_Pitch = 1.0f;
    
    void FixedUpdate () {
	    // Pausing also makes isPlaying false, so the paused check keeps a paused intro from being
	    // taken as finished. The current track object needs at least one child with an audio
	    // source.
	    if(m_PlayingGameplayIntro && !m_GameplayMusicPaused && !m_ActGameplayMusicAudio.audio.isPlaying)
	    {
		    GameObject	audio;

		    audio = m_ActGameplayMusicAudio.transform.GetChild(0).gameObject;
		    m_ActGameplayMusicAudio = audio;
			    
		    m_ActGameplayMusicAudio.audio.pitch = m_Pitch;
            // With music off the switch still happens, so the child is the source that later
            // resumes.
            if (!m_MusicOff)
            {
                audio.audio.Play();
            }

		    m_PlayingGameplayIntro = false;
	    }
    }

    public void SetMusic(bool enabled)
    {
        m_MusicOff = !enabled;
        if (m_MusicOff)
            m_GamePauseTrack.audio.Stop();
        else
            m_GamePauseTrack.audio.Play();
    }

    public void MenuMusic(bool state)
    {
	    if(state)
	    {
		    if(!m_GamePauseTrack.audio.isPlaying)
		    {
			    // Restarts from the beginning only when not already playing, so repeated calls
			    // don't restart it.
			    m_GamePauseTrack.audio.time = 0.0f;
                if (!m_MusicOff)
                    m_GamePauseTrack.audio.Play();
            }
            m_GameplayMusicPaused = false;
            // Clearing the intro flag keeps FixedUpdate from switching to a child track.
            m_PlayingGameplayIntro = false;
        }
	    else
	    {
		    if(m_GamePauseTrack.audio.isPlaying)
			    m_GamePauseTrack.audio.Stop();
	    }
    }

    public void PauseMusic(bool state)
    {
	    if(state)
	    {
		    if(m_UplifterStarted)
			    m_ActUplifterMusicAudio.audio.Pause();
		    // Needs an earlier PlayGameplayTrack call, which sets this field.
		    m_ActGameplayMusicAudio.audio.Pause();

		    m_GamePauseTrack.audio.time = 0.0f;
            if (!m_MusicOff)
                m_GamePauseTrack.audio.Play();
        }
	    else
	    {
            // The uplifter is not resumed here; UnpauseUplifter does that separately.
            if (!m_MusicOff)
                m_ActGameplayMusicAudio.audio.Play();
            m_GamePauseTrack.audio.Stop();
            m_GamePauseCargoTrack.audio.Stop();
        }

	    m_GameplayMusicPaused = state;
    }

    public void ChangePauseMusic(bool cargo)
    {
        if (cargo)
        {
            if (!m_MusicOff)
                m_GamePauseCargoTrack.audio.Play();
            // The cargo pause track picks up at the normal track's position; the other branch does
            // the same the other way round.
            m_GamePauseCargoTrack.audio.time = m_GamePauseTrack.audio.time;
            m_GamePauseTrack.audio.Stop();
        }
        else
        {
            if (!m_MusicOff)
                m_GamePauseTrack.audio.Play();
            m_GamePauseTrack.audio.time = m_GamePauseCargoTrack.audio.time;
            m_GamePauseCargoTrack.audio.Stop();
        }
    }

    public void RoundEndMusic(bool state)
    {
        // With music off nothing starts, but a playing round-end track is still stopped.
        if (m_MusicOff && state)
            return;

        if (state)
        {
            if (!m_RoundEndTrack.audio.isPlaying)
            {
                m_RoundEndTrack.audio.time = 0.0f;
                if (!m_MusicOff)
                    m_RoundEndTrack.audio.Play();
            }
        }
        else
        {
            if (m_RoundEndTrack.audio.isPlaying)
                m_RoundEndTrack.audio.Stop();
        }
    }

    public void PlayGameplayTrack(int trackIndex)
    {
        m_UplifterStarted = false;

        // Unity's object test is false before any track has played.
        if(m_ActGameplayMusicAudio)
		    m_ActGameplayMusicAudio.audio.Stop();
        m_ActGameplayTrackIndex = trackIndex;
        if (!m_MusicOff)
            m_GameplayTracks[m_ActGameplayTrackIndex].audio.Play();
        m_ActGameplayMusicAudio = m_GameplayTracks[m_ActGameplayTrackIndex];
        m_ActGameplayMusicAudio.audio.pitch = m_Pitch;
        m_PlayingGameplayIntro = true;
    }

    public void PlayUplifter()
    {
	    m_ActUplifterMusicAudio = m_UplifterTrack;
        if (!m_MusicOff)
            m_ActUplifterMusicAudio.audio.Play(); 
        m_ActUplifterMusicAudio.audio.pitch = m_Pitch;
        m_UplifterStarted = true;

    }

    public void StopGameplayMusic()
    {
	    if(m_ActGameplayMusicAudio)
		    m_ActGameplayMusicAudio.audio.Stop();
	    if(m_ActUplifterMusicAudio)
		    m_ActUplifterMusicAudio.audio.Stop();
	    m_PlayingGameplayIntro = false;
    }

    public void UnpauseUplifter()
    {
	    if(!m_MusicOff && m_UplifterStarted)
         m_ActUplifterMusicAudio.audio.Play();
    }

    public void SetPitch(float val)
    {
        m_Pitch = val;
	    if(m_ActGameplayMusicAudio)
		    m_ActGameplayMusicAudio.audio.pitch = val;
	    if(m_ActUplifterMusicAudio)
		    m_ActUplifterMusicAudio.audio.pitch = val;
	    // Only the first pause track gets the pitch; the cargo and round-end tracks keep their
	    // own.
	    m_GamePauseTrack.audio.pitch = val;
    }
}
