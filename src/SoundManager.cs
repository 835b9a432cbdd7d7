/*
 * Holds the game's sound effect and music AudioSources and plays them through named methods. Music
 * and effects have separate volumes: music sources ignore the AudioListener volume and take the
 * music volume directly, while effects follow AudioListener.volume. A one-shot play reuses its
 * source, or clones it when it is already playing so overlapping plays don't cut each other off,
 * and destroys the clone after its clip length. Positional plays put the source at camera depth
 * under the main camera. Init must run before the fade methods, whose coroutines drive each
 * MusicExt's volume frame by frame and cancel each other through its flags. Start also has
 * LevelManager load and create levels 10 to 40 in turn, then clears GameManager's candy checker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : UnitySingletonPersistent<SoundManager> {
    // SoundGenerator
    public GameObject AudioDirectory;

    // 全て音楽
    public MusicExt musicExtTitle = new MusicExt();
    /// <summary>
    /// These wrappers, and musicExtTitle above, get their music source only in Init; until then
    /// their music field is null.
    /// </summary>
    public MusicExt musicExtScene1 = new MusicExt();
    public MusicExt musicExtScene2 = new MusicExt();
    public MusicExt musicExtScene3 = new MusicExt();
    public MusicExt musicExtScene4 = new MusicExt();
    public MusicExt musicExtCredit = new MusicExt();

    #region sounds

    // Snake Sounds
    public AudioSource snakeDead;
    /// <summary>
    /// A source left null is skipped silently by PlayAudio and PlayAudioAtPosition.
    /// </summary>
    public AudioSource bossDead;
    public AudioSource playerReborn;
    public AudioSource playerSpeedUp;
    public AudioSource playerSpeedDown;
    public AudioSource snakeEscape;
    public AudioSource snakeEnclosedNo;
    public AudioSource snakeAttack;
    public AudioSource snakeAttackGiveUp;
    public AudioSource bossAttack;

    // Effects
    public AudioSource powerUpClock;
    public AudioSource clockFlyEnd;
    public AudioSource powerUpKey;
    public AudioSource keyFlyEnd;
    public AudioSource noKey;
    public AudioSource openChest;
    public AudioSource powerUpLength;
    public AudioSource powerUpLollipop;
    public AudioSource powerUpEgg;
    public AudioSource powerUpMagnet;
    public AudioSource powerUpCandyShop;
    public AudioSource effectAbsorbCandy;
    public AudioSource effectSpreadCandy;

    // Level End
    public AudioSource levelEnd;
    public AudioSource levelEndMagic;

    // UI
    public AudioSource uiScoreCongratulation;
    public AudioSource uiScoreCoins;
    public AudioSource uiScoreTotalCoins;
    public AudioSource uiRetryFail;
    public AudioSource uiToolBarPop;
    public AudioSource uiToolBarTick;
    public AudioSource uiNewFeature;
    public AudioSource uiPrevPage;
    public AudioSource uiNextPage;
    public AudioSource uiOptionVolumeClick;
    public AudioSource uiOptionFullScreen;
    public AudioSource uiOptionWindow;
    public AudioSource uiDialogConfirm;
    public AudioSource uiDialogPop;
    public AudioSource uiDialogSlide;
    public AudioSource uiDeleteUser;
    public AudioSource uiButtonWoodHover;
    public AudioSource uiButtonWoodClick;
    public AudioSource uiButtonBubbleHover;
    public AudioSource uiButtonBubbleClick;
    public AudioSource uiButtonEggPop;
    public AudioSource timeUp;
    public AudioSource retryBomb;
    public AudioSource unlockTeamMode;
    public AudioSource unlockButtonStart;
    public AudioSource eatLargeCandy;

    // Music
    public AudioSource musicTitle;
    /// <summary>
    /// SetMusicVolume writes to all six music sources directly, so each must be assigned before
    /// Init runs.
    /// </summary>
    public AudioSource musicScene1;
    public AudioSource musicScene2;
    public AudioSource musicScene3;
    public AudioSource musicScene4;
    public AudioSource musicCredit;
    #endregion

    #region actions

    /// <summary>
    /// 音楽初期化化
    /// </summary>
    public void Init() {
        // セーブされた音量値にする
        SetMusicVolume(UnitySingletonPersistent<ConfigManager>.Instance.musicVolume);
        // Volumes are applied first, then the MusicExt wrappers are linked; the links must exist
        // before any FadeIn or FadeOut call, which reads music.
        SetSoundVolume(UnitySingletonPersistent<ConfigManager>.Instance.soundVolume);

        // 全て音楽
        musicExtTitle.music = musicTitle;
        musicExtScene1.music = musicScene1;
        musicExtScene2.music = musicScene2;
        musicExtScene3.music = musicScene3;
        musicExtScene4.music = musicScene4;
        musicExtCredit.music = musicCredit;
    }

    // Use this for initialization
    void Start() {
        // ss_0001のロード開始(何回もして、ミスを減る)
        UnitySingletonPersistent<LevelManager>.Instance.LoadLevel(10);
        // The four levels are loaded and created in turn, 10, 20, 30, then 40, before the candy
        // checker is cleared.
        UnitySingletonPersistent<LevelManager>.Instance.CreateLevel();

        // ss_0002のロード開始(何回もして、ミスを減る)
        UnitySingletonPersistent<LevelManager>.Instance.LoadLevel(20);
        UnitySingletonPersistent<LevelManager>.Instance.CreateLevel();

        // ss_0003のロード開始(何回もして、ミスを減る)
        UnitySingletonPersistent<LevelManager>.Instance.LoadLevel(30);
        UnitySingletonPersistent<LevelManager>.Instance.CreateLevel();

        // ss_0004のロード開始(何回もして、ミスを減る)
        UnitySingletonPersistent<LevelManager>.Instance.LoadLevel(40);
        UnitySingletonPersistent<LevelManager>.Instance.CreateLevel();

        // Unlock Candy Colorのチェッカーをクリア
        UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Music全体の音量（Listen除く)
    /// </summary>
    /// <param name="_volume"></param>
    public void SetMusicVolume(float _volume) {
        // title
        musicTitle.ignoreListenerVolume = true;
        // ignoreListenerVolume, set on the line above, keeps AudioListener.volume (the effect
        // volume) from scaling music, so music at 0.8 with effects at 0.2 still plays the music at
        // 0.8.
        musicTitle.volume = _volume;

        // levels Background
        musicScene1.ignoreListenerVolume = true;
        musicScene1.volume = _volume;
        musicScene2.ignoreListenerVolume = true;
        musicScene2.volume = _volume;
        musicScene3.ignoreListenerVolume = true;
        musicScene3.volume = _volume;
        musicScene4.ignoreListenerVolume = true;
        musicScene4.volume = _volume;

        // credit
        musicCredit.ignoreListenerVolume = true;
        musicCredit.volume = _volume;

    }

    /// <summary>
    /// Effect音量
    /// </summary>
    /// <param name="_volume"></param>
    public void SetSoundVolume(float _volume) {
        // AudioListener.volume scales every source that doesn't ignore listener volume; the music
        // sources were set to ignore it in SetMusicVolume.
        AudioListener.volume = _volume;
    }

    /// <summary>
    /// 蛇をやられる時のSE再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlaySnakeDead(Vector3 _position) {
        // _position is a copy, so replacing z with the main camera's depth leaves the caller's
        // vector unchanged; only x and y of the world position are kept. The same step precedes
        // every positional play below.
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(snakeDead, _position);
    }

    /// <summary>
    /// ボスをやられる時のSE再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayBossDead(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(bossDead, _position);
    }

    /// <summary>
    /// プレイヤーが再生しなしとき、再生する
    /// </summary>
    public void PlayPlayerReborn() {
        PlayAudio(playerReborn);
    }

    /// <summary>
    /// プレイヤーがスピード上げる時の再生
    /// </summary>
    public void PlaySpeedUp() {
        PlayAudio(playerSpeedUp);
    }

    /// <summary>
    /// プレイヤーがスピード下げる時の再生
    /// </summary>
    public void PlaySpeedDown() {
        PlayAudio(playerSpeedDown);
    }

    /// <summary>
    /// 蛇が逃げる時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlaySnakeEscape(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(snakeEscape, _position);
    }

    /// <summary>
    /// 蛇が他の蛇に閉じ込めて再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlaySnakeEnclosedNo(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(snakeEnclosedNo, _position);
    }

    /// <summary>
    /// 蛇が攻撃する時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlaySnakeAttack(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(snakeAttack, _position);
    }

    /// <summary>
    /// 蛇が攻撃を止める時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlaySnakeAttackGiveUp(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(snakeAttackGiveUp, _position);
    }

    /// <summary>
    /// ボスが攻撃する時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayBossAttack(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(bossAttack, _position);
    }

    /// <summary>
    /// クロックを拾う時の再生
    /// </summary>
    public void PlayPowerUpClock() {
        PlayAudio(powerUpClock);
    }

    /// <summary>
    /// クロックが飞んでる再生が止める時の再生
    /// </summary>
    public void PlayClockFlyEnd() {
        PlayAudio(clockFlyEnd);
    }

    /// <summary>
    /// Keyを拾う時の再生
    /// </summary>
    public void PlayPowerUpKey() {
        PlayAudio(powerUpKey);
    }

    /// <summary>
    /// Keyが飞んでる再生が止める時の再生
    /// </summary>
    public void PlayKeyFlyEnd() {
        PlayAudio(keyFlyEnd);
    }

    /// <summary>
    /// Keyがない時、宝箱開かないの再生
    /// </summary>
    public void PlayNoKey() {
        PlayAudio(noKey);
    }

    public void PlayOpenChest() {
        PlayAudio(openChest);
    }

    /// <summary>
    /// Lengthを拾う時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayPowerUpLength(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(powerUpLength, _position);
    }

    /// <summary>
    /// Lollipopを拾う時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayPowerUpLollipop(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(powerUpLollipop, _position);
    }

    /// <summary>
    /// Eggを拾う時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayPowerUpEgg(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(powerUpEgg, _position);
    }

    /// <summary>
    /// Magnetを拾う時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayPowerUpMagnet(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(powerUpMagnet, _position);
    }

    /// <summary>
    /// CandyShopを拾う時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayPowerUpCandyShop(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(powerUpCandyShop, _position);
    }

    /// <summary>
    /// 物が蛇に吸収される時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayEffectAbsorbCandy(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(effectAbsorbCandy, _position);
    }

    /// <summary>
    /// 物画面外に飛び出す時の再生
    /// </summary>
    /// <param name="_position"></param>
    public void PlayEffectSpreadCandy(Vector3 _position) {
        _position.z = Camera.main.transform.position.z;
        PlayAudioAtPosition(effectSpreadCandy, _position);
    }

    /// <summary>
    /// レベルエンドの再生
    /// </summary>
    public void PlayLevelEnd() {
        PlayAudio(levelEnd);
    }

    /// <summary>
    /// レベルエンド特殊演出再生
    /// </summary>
    public void PlayLevelEndMagic() {
        PlayAudio(levelEndMagic);
    }

    /// <summary>
    /// スコア画面の再生
    /// </summary>
    public void PlayUIScoreCongratulation() {
        PlayAudio(uiScoreCongratulation);
    }

    /// <summary>
    /// 数が動いてるとき、再生
    /// </summary>
    public void PlayUIScoreCoins() {
        PlayAudio(uiScoreCoins);
    }

    /// <summary>
    /// 全部コインが動いた時、再生
    /// </summary>
    public void PlayUIScoreTotalCoins() {
        PlayAudio(uiScoreTotalCoins);
    }

    /// <summary>
    /// プレイヤーが死んだ、「再生」というボタンがポップアップして、再生（リボンがララッパーのあとでポップアップ）
    /// </summary>
    public void PlayUIRetryFail() {
        PlayAudio(uiRetryFail);
    }

    /// <summary>
    /// バックで動き終わるの再生
    /// </summary>
    public void PlayUIToolBarPop() {
        PlayAudio(uiToolBarPop);
    }

    /// <summary>
    /// バックで「text」が一文字で飛び出る
    /// </summary>
    public void PlayUIToolBarTick() {
        PlayAudio(uiToolBarTick);
    }

    /// <summary>
    /// 「頻道」のようなボタンのポップアップ（五ツがあって、何もしない）
    /// </summary>
    public void PlayUINewFeature() {
        PlayAudio(uiNewFeature);
    }

    /// <summary>
    /// 「左矢印」ボタンを押して
    /// </summary>
    public void PlayUIPrevPage() {
        PlayAudio(uiPrevPage);
    }

    /// <summary>
    /// 「右矢印」ボタンを押して
    /// </summary>
    public void PlayUINextPage() {
        PlayAudio(uiNextPage);
    }

    /// <summary>
    /// オプションでVolume，あるかRadioボタンを押して
    /// </summary>
    public void PlayUIOptionVolumeClick() {
        PlayAudio(uiOptionVolumeClick);
    }

    /// <summary>
    /// オプションでFull Screenボタンを押して
    /// </summary>
    public void PlayUIOptionFullScreen() {
        PlayAudio(uiOptionFullScreen);
    }

    /// <summary>
    /// オプションでWindowボタンを押して
    /// </summary>
    public void PlayUIOptionWindow() {
        PlayAudio(uiOptionWindow);
    }

    /// <summary>
    /// 「OK」など確認ボタンを押して
    /// </summary>
    public void PlayUIDialogConfirm() {
        PlayAudio(uiDialogConfirm);
    }

    /// <summary>
    /// ダイアログオープンポップアップ音
    /// </summary>
    public void PlayUIDialogPop() {
        PlayAudio(uiDialogPop);
    }
    /// <summary>
    /// UIスライド音
    /// </summary>
    public void PlayUIDialogSlide() {
        PlayAudio(uiDialogSlide);
    }
    /// <summary>
    /// ユーザー削除音
    /// </summary>
    public void PlayUIDeleteUser() {
        PlayAudio(uiDeleteUser);
    }

    /// <summary>
    /// 木ボタンの上にマウスを持っていて
    /// </summary>
    public void PlayUIButtonWoodHover() {
        PlayAudio(uiButtonWoodHover);
    }

    /// <summary>
    /// 木ボタンを押して
    /// </summary>
    public void PlayUIButtonWoodClick() {
    }

    /// <summary>
    /// 泡ボタンの上にマウスを持っていて
    /// </summary>
    public void PlayUIButtonBubbleHover() {
        PlayAudio(uiButtonBubbleHover);
    }

    /// <summary>
    /// 泡ボタンを押して
    /// </summary>
    public void PlayUIButtonBubbleClick() {
    }

    /// <summary>
    /// 玉ボタンを押して
    /// </summary>
    public void PlayUIButtonEggPop() {
        PlayAudio(uiButtonEggPop);
    }
    /// <summary>
    /// 大きいドロップを食べる音
    /// </summary>
    /// <param name="_num"></param>
    public void PlayEatLargeCandy(int _num) {
        // Pitch rises 0.05 per unit of _num and is capped at 3: _num 10 gives 1.5, _num 40 gives
        // 3.0, and _num 60 would give 4.0 but is cut to 3.0. There is no lower limit, so a
        // negative _num drops below 1.
        float pitch = 1.0f + _num * 0.05f;
        if (pitch > 3.0f)
            pitch = 3.0f;
        // Pitch is set on the shared source before playing, so a play still running on it changes
        // pitch too, and a clone copies the new pitch.
        eatLargeCandy.pitch = pitch;
        PlayAudio(eatLargeCandy);
    }

    /// <summary>
    /// 時間0の場合、再生
    /// </summary>
    public void PlayTimeUp() {
        PlayAudio(timeUp);
    }

    /// <summary>
    /// 再生ボタンを押して
    /// </summary>
    public void PlayRetryBomb() {
        PlayAudio(retryBomb);
    }

    /// <summary>
    /// チームプレイモードをアンロク時の音
    /// </summary>
    public void PlayUnlockTeamMode() {
        PlayAudio(unlockTeamMode);
    }

    /// <summary>
    /// アロックボタンが押し、開始ポップアップ
    /// </summary>
    public void PlayUnlockButtonStart() {
        PlayAudio(unlockButtonStart);
    }
    #endregion

    #region  privateActions
    /// <summary>
    /// 一般的AudioSourceを再生
    /// </summary>
    /// <param name="_as"></param>
    void PlayAudio(AudioSource _as) {
        if (_as == null)
            return;
        // A busy source is cloned instead of restarted, so the current play isn't cut off;
        // Instantiate copies the source's whole GameObject.
        if (_as.isPlaying) {
            AudioSource asClone = Instantiate(_as);
            asClone.Play();
            // The string overload of StartCoroutine finds waitToDestroy by name and passes the
            // clone as its one argument.
            StartCoroutine("waitToDestroy", asClone);
        } else {
            // An idle source plays itself, so plays that don't overlap need no new objects.
            _as.Play();
        }
    }

    /// <summary>
    /// AudioSourceを特定場所再生
    /// </summary>
    /// <param name="_as"></param>
    /// <param name="_position"></param>
    void PlayAudioAtPosition(AudioSource _as, Vector3 _position) {
        if (_as == null)
            return;
        if (_as.isPlaying) {
            AudioSource asClone = Instantiate(_as);
            // The clone is placed and parented to the main camera before playing, so it moves with
            // the camera afterwards.
            asClone.transform.position = _position;
            asClone.transform.SetParent(Camera.main.transform);
            asClone.Play();
            StartCoroutine("waitToDestroy", asClone);
        } else {
            // The original source itself is moved and reparented under the camera and stays there
            // for later plays.
            _as.transform.position = _position;
            _as.transform.SetParent(Camera.main.transform);
            _as.Play();
        }
    }

    /// <summary>
    /// AudioView Cloneを再生終わったら、消える
    /// </summary>
    /// <param name="_audioClone"></param>
    /// <returns></returns>
    private IEnumerator waitToDestroy(AudioSource _audioClone) {
        // WaitForSeconds counts scaled game time, so while Time.timeScale is 0 the clone waits
        // until time resumes.
        yield return new WaitForSeconds(_audioClone.clip.length);
        // Destroying the GameObject removes the whole clone, not only its AudioSource component.
        Destroy(_audioClone.gameObject);        // 再生した終わったら、クローンを消える
    }
    #endregion

    #region actions

    public void TitleFadeOut(float _fadeTime) {
        // A stopped track is left alone; the FadeIn methods have no such check, because _FadeIn
        // starts playback itself.
        if (!musicExtTitle.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtTitle, _fadeTime));
    }

    public void TitleFadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtTitle, _fadeTime));
    }

    public void Scene1FadeOut(float _fadeTime) {
        if (!musicExtScene1.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtScene1, _fadeTime));
    }

    public void Scene1FadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtScene1, _fadeTime));
    }

    public void Scene2FadeOut(float _fadeTime) {
        if (!musicExtScene2.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtScene2, _fadeTime));
    }

    public void Scene2FadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtScene2, _fadeTime));
    }

    public void Scene3FadeOut(float _fadeTime) {
        if (!musicExtScene3.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtScene3, _fadeTime));
    }

    public void Scene3FadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtScene3, _fadeTime));
    }

    public void Scene4FadeOut(float _fadeTime) {
        if (!musicExtScene4.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtScene4, _fadeTime));
    }

    public void Scene4FadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtScene4, _fadeTime));
    }

    public void CreditFadeOut(float _fadeTime) {
        if (!musicExtCredit.music.isPlaying)
            return;

        StartCoroutine(_FadeOut(musicExtCredit, _fadeTime));
    }

    public void CreditFadeIn(float _fadeTime) {
        StartCoroutine(_FadeIn(musicExtCredit, _fadeTime));
    }

    public void AudioListenerFadeOut(float _fadeTime) {
        // Only the effect volume fades; music ignores the listener volume and keeps playing.
        StartCoroutine(_SoundVolumeFadeOut(_fadeTime));
    }

    /// <summary>
    /// プレイヤーが死んで、音量を減る
    /// </summary>
    /// <param name="_fadeTime"></param>
    /// <returns></returns>
    private IEnumerator _SoundVolumeFadeOut(float _fadeTime) {
        // Each step is a share of the configured effect volume, so the fade takes about _fadeTime
        // seconds from that level: soundVolume 0.6 with _fadeTime 2 lowers the listener by 0.3 per
        // second.
        float startVolume = UnitySingletonPersistent<ConfigManager>.Instance.soundVolume;
        while (AudioListener.volume > 0) {
            AudioListener.volume -= startVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        // The last step can overshoot below zero, so the volume is clamped; nothing here raises it
        // again, SetSoundVolume does that.
        if (AudioListener.volume <= 0f)
            AudioListener.volume = 0f;
    }

    /// <summary>
    /// 音楽FadeOut
    /// </summary>
    /// <returns></returns>
    private IEnumerator _FadeOut(MusicExt _music, float _fadeTime) {
        // The starting volume is kept so it can be restored after the stop, and it sets the step:
        // 0.8 over 2 seconds falls 0.4 per second.
        float startVolume = _music.music.volume;
        // Clearing isFadeIn ends a running _FadeIn on the same MusicExt at its next loop check,
        // and setting isFadeOut lets a later _FadeIn stop this loop the same way.
        _music.isFadeIn = false;
        _music.isFadeOut = true;
        while (_music.music.volume > 0 && _music.isFadeOut) {
            _music.music.volume -= startVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        _music.isFadeOut = false;
        // Only a fade that reached zero stops the track and restores its starting volume, so the
        // next Play isn't silent; a fade cut short by _FadeIn leaves the volume to that coroutine.
        if (_music.music.volume <= 0f) {
            _music.music.Stop();
            _music.music.volume = startVolume;
        }
    }

    /// <summary>
    /// 音楽FadeIn
    /// </summary>
    /// <returns></returns>
    private IEnumerator _FadeIn(MusicExt _music, float _fadeTime) {
        _music.isFadeOut = false;
        _music.isFadeIn = true;
        // Play restarts the track from its beginning at volume 0, whether or not it was already
        // playing.
        _music.music.volume = 0;
        _music.music.Play();

        // Target and step are read from ConfigManager every frame, so a volume change during the
        // fade applies at once. A zero _fadeTime makes the step infinite and the fade ends after
        // one frame; a musicVolume of 0 skips the loop and leaves the track silent.
        while (_music.music.volume < UnitySingletonPersistent<ConfigManager>.Instance.musicVolume && _music.isFadeIn) {
            _music.music.volume += UnitySingletonPersistent<ConfigManager>.Instance.musicVolume * Time.deltaTime / _fadeTime;
            yield return null;
        }

        _music.isFadeIn = false;
        // The overshoot of the last step is clamped back to the configured music volume.
        if (_music.music.volume >= UnitySingletonPersistent<ConfigManager>.Instance.musicVolume) {
            _music.music.volume = UnitySingletonPersistent<ConfigManager>.Instance.musicVolume;
        }
    }
    #endregion
}
