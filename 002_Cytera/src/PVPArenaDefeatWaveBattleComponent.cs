/*
 * Shows one battle row of a series: a title, bounty and trophy reward amounts, and a claimed or
 * unclaimed look. `Activate` reads the `PVPArenaAwardsAccumulator` and colours the row through
 * `SetColors`. It then fills the texts and highlights the row whose number equals the battle
 * count. For battles past `maxBattles` it hides the rewards and shows a locked message naming a
 * league. All colours are serialized fields, so the inspector values override these defaults.
 */
using System;
using UnityEngine;
using Cytera.Core;

public class PVPArenaDefeatWaveBattleComponent : MonoBehaviour
{
    /// <summary>
    /// The Inactive colours are used for rows not yet reached, and the Active colours for rows
    /// already claimed.
    /// </summary>
    public UnityEngine.Color _BackgroundInactiveColor = Color.black;
    public UnityEngine.Color _BackgroundActiveColor = new Color(0.0f, 46.0f / 255.0f, 89.0f / 255.0f, 1.0f);
    public UnityEngine.Color _BorderInactiveColor = new Color(0.0f, 59.0f / 255.0f, 113.0f / 255.0f, 1.0f);
    public UnityEngine.Color _BorderActiveColor = new Color(0.0f, 99.0f / 255.0f, 192.0f / 255.0f, 1.0f);
    public UnityEngine.Color _TitleInactiveColor = new Color(0.0f, 59.0f / 255.0f, 113.0f / 255.0f, 1.0f);
    public UnityEngine.Color _TitleActiveColor = new Color(50.0f / 255.0f, 174 / 255.0f, 243.0f / 255.0f, 1.0f);
    public UnityEngine.Color _TextsInactiveColor = new Color(0.0f, 99.0f / 255.0f, 192.0f / 255.0f, 1.0f);
    public UnityEngine.Color _TextsActiveColor = Color.white;
    /// <summary>
    /// Reward image colours for unclaimed rows.
    /// </summary>
    public UnityEngine.Color _BountiesDefaultColor = new Color(114.0f / 255.0f, 50.0f / 255.0f, 114.0f / 255.0f, 1.0f);
    public UnityEngine.Color _TrophiesDefaultColor = new Color(60.0f / 255.0f, 96.0f / 255.0f, 169.0f / 255.0f, 1.0f);
    /// <summary>
    /// Applied to the base reward image on claimed rows.
    /// </summary>
    public UnityEngine.Color _RewardImageAchievedColor = new Color(1.0f, 113.0f / 255.0f, 1.0f, 1.0f);
    /// <summary>
    /// Amount colour for the row whose number equals the current battle count.
    /// </summary>
    public UnityEngine.Color _AmountLabelCurrentColor = new Color(107.0f / 255.0f, 222.0f / 255.0f, 13.0f / 255.0f, 1.0f);

    public UISprite _Background;
    public UISprite _FrameBorder;
    public UILabel _TitleLabel;    
    public Transform _FrameRecentOverlay;

    public GameObject BaseRewardContainer;
    public UILabel _BaseRewardAmount;
    public UILabel _BaseRewardCaption;
    public UISprite _BaseRewardGlow;
    public UISprite _BaseRewardGlowOverlay;
    public UISprite _BaseRewardImage;

    public GameObject BonusRewardContainer;
    public UILabel _BonusRewardAmount;
    public UILabel _BonusRewardCaption;
    public UISprite _BonusRewardGlow;
    public UISprite _BonusRewardGlowOverlay;
    public UISprite _BonusRewardImage;

    public GameObject lockedContainer;
    public UILabel lockedLeagueName;

    /// <summary>
    /// Indexed directly by `battleNum`. Entries 0 and 1 are empty, and the locked branch reads only
    /// indices 2 to 5, so `battleNum` 3 gives `LEAGUE_NAME_GOLD`.
    /// </summary>
    string[] leagueNames = { string.Empty, string.Empty, "LEAGUE_NAME_SILVER", "LEAGUE_NAME_GOLD", "LEAGUE_NAME_PLATINUM", "LEAGUE_NAME_DIAMOND" };

    public void Activate(int battleNum, int maxBattles, PVPArenaAwardsAccumulator rewards)
    {
        // Colours depend only on how `battleNum` compares with `rewards.BattleCount()`.
        this.SetColors(battleNum, rewards.BattleCount());

        this._BaseRewardCaption.text = GameManager.TextManager.GetText("BOUNTIES");
        this._BonusRewardCaption.text = GameManager.TextManager.GetText("TROPHIES");
        this._TitleLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_WAVE_BATTLE_NUM_LABEL", "BattleNum", battleNum.ToString());
        // The bounty amount is the base plus the bonus money for this battle. For example, 120
        // plus 30 shows "+ 150".
        this._BaseRewardAmount.text = string.Format("+ {0}", rewards.BasePVPMoneyFromEnemy(battleNum) + rewards.BonusPVPMoneyFromEnemy(battleNum));
        this._BonusRewardAmount.text = string.Format("+ {0}", rewards.EloDiffFromEnemy(battleNum));
        // Only the row equal to the battle count is highlighted. With a count of 2, only row 2
        // gets the overlays.
        this.SetHighlight(battleNum == rewards.BattleCount());

        // Rows beyond the limit hide both reward containers, even though `SetColors` has already
        // styled them.
        if (battleNum > maxBattles)
        {
            this.BaseRewardContainer.SetActive(false);
            this.BonusRewardContainer.SetActive(false);

            // Only `battleNum` values from 2 to 5 pass this check, given the six-entry array.
            if (battleNum > 1 && battleNum < this.leagueNames.Length)
            {
                string leagueName = GameManager.TextManager.GetText(this.leagueNames[battleNum]).ToUpper();

                // The token is stored in the text manager before the tokenized string is
                // requested.
                GameManager.TextManager.SetTokenValue("LeagueName", leagueName);

                string lockedWavesLabel = GameManager.TextManager.GetText("LEAGUE_TOKENIZED_LEAGUE");

                this.lockedLeagueName.text = lockedWavesLabel;
                this.lockedContainer.SetActive(true);
            }
            else
            {
                // Reached when `battleNum` is 1 or less, or 6 or more. It only logs, so
                // `lockedContainer` keeps its previous state.
                GameLog.LogError(string.Format("[PVP Leagues] Push your luck dialog got a battle num {0} that was less than 1 or greater than the number of known leagues", battleNum));
            }

        }
        else
        {
            this.BaseRewardContainer.SetActive(true);
            this.BonusRewardContainer.SetActive(true);

            // Rows within the limit always hide the locked message.
            this.lockedContainer.SetActive(false);
        }
    }

    void SetHighlight(bool state)
    {
        // The frame overlay and both glow overlays are always toggled together.
        this._FrameRecentOverlay.gameObject.SetActive(state);
        this._BaseRewardGlowOverlay.gameObject.SetActive(state);
        this._BonusRewardGlowOverlay.gameObject.SetActive(state);
    }

    void SetColors(int battleNum, int rewardsCount)
    {
        // Example: with a count of 3, rows 1 to 3 count as claimed and row 4 onward do not.
        bool battleNumIsClaimed = battleNum <= rewardsCount;

        // The glows show only on claimed rows. The glow overlays are handled separately by
        // `SetHighlight`.
        _BaseRewardGlow.gameObject.SetActive(battleNumIsClaimed);
        _BonusRewardGlow.gameObject.SetActive(battleNumIsClaimed);

        if (battleNumIsClaimed)
        {
            this._FrameBorder.color = this._BorderActiveColor;

            this._TitleLabel.color = this._TitleActiveColor;
            this._Background.color = this._BackgroundActiveColor;
            // Each chained assignment gives the amount and its caption the same colour.
            this._BonusRewardAmount.color = this._BonusRewardCaption.color = this._TextsActiveColor;
            this._BaseRewardAmount.color = this._BaseRewardCaption.color = this._TextsActiveColor;
            this._BonusRewardAmount.color = this._BonusRewardCaption.color = this._TextsActiveColor;
            this._BaseRewardImage.color = this._RewardImageAchievedColor;

            // The current row's amounts override the text colour set just above, while the
            // captions keep it.
            if (battleNum == rewardsCount)
            {
                this._BaseRewardAmount.color = this._AmountLabelCurrentColor;
                this._BonusRewardAmount.color = this._AmountLabelCurrentColor;
            }
        }
        else
        {
            // Unclaimed rows reset both reward images to their default colours.
            this._FrameBorder.color = this._BorderInactiveColor;

            this._TitleLabel.color = this._TitleInactiveColor;
            this._Background.color = this._BackgroundInactiveColor;
            this._BonusRewardAmount.color = this._BonusRewardCaption.color = this._TextsInactiveColor;
            this._BaseRewardAmount.color = this._BaseRewardCaption.color = this._TextsInactiveColor;
            this._BaseRewardImage.color = this._BountiesDefaultColor;
            this._BonusRewardImage.color = this._TrophiesDefaultColor;
        }
    }
}
