/*
 * Lobby tests: the stage map buttons built from saved progress, objects that animate when tapped,
 * and the daily reward. Art makes such objects on an inactive GameObject so their fields are set
 * before Unity activates the component. Sprites and Clips supply the frames and empty animation
 * clips those components look up by name. The tests drive the game through Game.Run scripts and
 * read the BM_cAppController singleton.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    static BM_cAppController App { get { return MonoSingleton<BM_cAppController>.Instance; } }

    static UI_StageButton[] Buttons()
    {
        // FindObjectsOfType gives no useful order, so the buttons are sorted by _StageIndex to
        // make index 0 the first stage.
        return Object.FindObjectsOfType<UI_StageButton>().OrderBy(b => b._StageIndex).ToArray();
    }

    [Fact]
    public void TheMapShowsStarsAndLocksFromTheProgressAndOpensTheNextStage()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            App.sUserInfo.ArrsStageProgress[0].iGetStar = 3;
            App.SaveFile();
            game.Restart();
            game.Run("wait 10");

            UI_StageButton[] buttons = Buttons();
            // There is one button for each entry of m_asGameManager.
            Assert.Equal(App.m_asGameManager.Length, buttons.Length);
            // Stage 1 has three stars, so all of its star images show; stage 2 is unlocked and
            // stage 3 is still locked.
            Assert.All(buttons[0]._StarImg, star => Assert.True(star.activeSelf));
            Assert.False(buttons[1]._LockImg.activeSelf);
            Assert.True(buttons[2]._LockImg.activeSelf);

            // Clicking the locked button 3 leaves the lobby in place; button 2 opens the game with
            // iSelStageNum 1, its index counted from 0.
            game.Run("click StageButton(Clone) 3\nwait 2");
            Assert.Equal("0_Lobby", Host.ActiveScene);
            game.Run("click StageButton(Clone) 2\nwait 2");
            Assert.Equal("0_InGame", Host.ActiveScene);
            Assert.Equal(1, App.iSelStageNum);
        }
    }

    // A lobby object that animates on tap, as its art holds it: made inactive, set, then shown.
    static T Art<T>(string name, System.Action<T> set) where T : Component
    {
        GameObject go = new GameObject(name);
        // Unity does not run Awake or OnEnable for a component on an inactive object, so the
        // fields that set applies are in place before the component first runs.
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        T art = go.AddComponent<T>();
        set(art);
        go.SetActive(true);
        return art;
    }

    /// <summary>
    /// Loads each named sprite from Resources, keeping the order in which the names are given.
    /// </summary>
    static Sprite[] Sprites(params string[] names) { return names.Select(n => Resources.Load<Sprite>(n)).ToArray(); }

    static void Clips(GameObject go, float length, params string[] names)
    {
        // An existing Animation is reused, so several calls on one object add their clips to the
        // same component.
        Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        // The clips are empty and only have a name and a length; the length decides how long a
        // clip counts as playing.
        foreach (string name in names) anim.AddClip(new AnimationClip { name = name, length = length }, name);
    }

    [Fact]
    public void ATapOnASpriteAnimationPlaysItsTouchFramesAndThenItsIdleFramesInOrder()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            BM_cSpriteAnimation art = Art<BM_cSpriteAnimation>("Lamp", a =>
            {
                a.sprIdleSprites = Sprites("i0", "i1", "i2");
                a.sprTouchSprite = Sprites("t0", "t1");
                a.fDelayTime = 0.1f;
            });
            SpriteRenderer sprite = art.GetComponent<SpriteRenderer>();
            // The object idles for 0.55 s before it is tapped.
            game.Run("wait 0.55\nclick Lamp");
            string shown = string.Empty;
            // Checks the sprite every 0.02 s for 2 s and adds a name only when it differs from the
            // last one added, so the string records the order of frame changes.
            for (int i = 0; i < 100; i++)
            {
                game.Run("wait 0.02");
                if (!shown.EndsWith(sprite.sprite.name + " ")) shown += sprite.sprite.name + " ";
            }
            Assert.Contains("t0 t1 ", shown);
            // one idle loop after the touch frames: its frames follow in their order (a second loop would interleave them)
            string idle = shown.Substring(shown.IndexOf("t1 ") + 3);
            // Ten copies of the loop hold any run of idle frames in loop order, whichever frame it
            // starts on.
            Assert.Contains(idle, string.Concat(Enumerable.Repeat("i0 i1 i2 ", 10)));
        }
    }

    [Fact]
    public void ACannonCutInItsTouchAnimationByGoingOffLosesItsParticleAndFiresAgainWhenBack()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            Transform flower = null;
            CannonAnimation cannon = Art<CannonAnimation>("Cannon", c =>
            {
                GameObject body = new GameObject("Thema_3_Canon_body");
                body.transform.SetParent(c.transform, false);
                // The body and flower clips are found by these exact names, each 1 s long.
                Clips(body, 1f, "Thema_3_Canon_idle", "Thema_3_Canon_body");
                flower = new GameObject("Flower").transform;
                flower.SetParent(body.transform, false);
                Clips(flower.gameObject, 1f, "Thema_3_Canon_flower");
                GameObject fire = new GameObject("Thema_3_Canon_fire");
                fire.transform.SetParent(c.transform, false);
                fire.AddComponent<SpriteRenderer>();
                c.sprFire = Sprites("f0", "f1");
                c.goTouchParticle = new GameObject("Particle");
            });
            SpriteRenderer fire = cannon.transform.Find("Thema_3_Canon_fire").GetComponent<SpriteRenderer>();
            game.Run("click Cannon\nwait 0.5");
            // Half a second after the tap, the flower holds one child, the touch particle.
            Assert.Equal(1, flower.childCount);

            // The cannon is turned off in the middle of its touch animation and turned back on a
            // second later.
            cannon.gameObject.SetActive(false);
            game.Run("wait 1");
            cannon.gameObject.SetActive(true);
            game.Run("wait 0.1");
            // After coming back the particle is gone and the fire shows its last frame, f1; a new
            // tap shows f0 again at once.
            Assert.Equal(0, flower.childCount);
            Assert.Equal("f1", fire.sprite.name);
            game.Run("click Cannon");
            Assert.Equal("f0", fire.sprite.name);
        }
    }

    [Fact]
    public void ATapOnAnAnimationWithNoTouchClipLeavesItsIdleClipPlaying()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            BM_cAnimation art = Art<BM_cAnimation>("Flag", a =>
            {
                // The 100 s idle clip keeps playing through the test, and no touch clip name is
                // set.
                Clips(a.gameObject, 100f, "idle");
                a.strIdleName = "idle";
            });
            game.Run("wait 0.5\nclick Flag\nwait 0.5");
            Assert.True(art.GetComponent<Animation>().IsPlaying("idle"));
        }
    }

    [Fact]
    public void TheDailyRewardOpensOnceADayAndItsItemIsSaved()
    {
        using (Game game = new Game())
        {
            game.Run("wait 10");
            // On a new save the reward window appears by itself once the lobby has loaded.
            UI_DayReward reward = Object.FindObjectOfType<UI_DayReward>();
            Assert.NotNull(reward);
            // a second press while it closes gives nothing more
            game.Run("call UI_DayReward.Close\ncall UI_DayReward.Close\nwait 2");
            Assert.Null(Object.FindObjectOfType<UI_DayReward>());
            // The double Close still grants exactly one single item.
            Assert.Equal(1, App.sUserInfo.iSingleItem);

            game.Restart();
            game.Run("wait 10");
            // On the next run of the same day the window does not open, and the saved item count
            // is still 1.
            Assert.Null(Object.FindObjectOfType<UI_DayReward>());
            Assert.Equal(1, App.sUserInfo.iSingleItem);
        }
    }
}
