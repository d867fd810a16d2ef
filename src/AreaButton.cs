/*
 * Drives how one area entry in a list looks: the button frame, NEW badge, trophy, sparkle effects,
 * cursor and text. SetButton is the entry point for the overall state. For the locked,
 * power-locked and unexecuted states it also hides the NEW badge, trophy, cursor and sparkles. For
 * the cleared, uncleared and completed states it sets only the frame and the NEW badge, so the
 * trophy and cursor must be set by separate calls. SetTrophy picks a sparkle level itself, so a
 * later SetScintillation call overrides that level. Each setter both toggles the GameObject's
 * active flag and picks a PackedSprite frame index.
 */
using UnityEngine;

/// <summary>Area Button.</summary>
public class AreaButton : UIListItemContainer
{
    /// <summary>SetButton values: 0, 2, 3 keep the trophy (2 shows NEW), 1, 4, 5 clear it.</summary>
    public static class ButtonState { public const int Cleared = 0, Lock = 1, UnCleared = 2, Completed = 3, PowerLocked = 4, Unexecuted = 5; }
    /// <summary>SetTrophy values: 5 to 2 best to worst trophy, 1 locked trophy, 0 hidden.</summary>
    public static class TrophyState { public const int Unknown = 0, Lock = 1, Blonze = 2, Silver = 3, Gold = 4, Platina = 5; }

    /// <summary>Button.</summary>
    public UIButton Button;
    /// <summary>名前の文字列.</summary>
    public SpriteText TextName;
    /// <summary>スターの文字列.</summary>
    public SpriteText TextStars;
    /// <summary>ベストカップルの文字列.</summary>
    public SpriteText TextBestCouples;
    /// <summary>トロフィースプライト.</summary>
    public PackedSprite SpriteTrophy;
    /// <summary>ボタンスプライト.</summary>
    public PackedSprite SpriteButton;
    /// <summary>NEWスプライト.</summary>
    public PackedSprite SpriteNew;
    /// <summary>カーソルスプライト.</summary>
    public PackedSprite[] SpriteCursors;
    /// <summary>キラッスプライト.</summary>
    public RandomScintillation[] Scintillations;

    /// <summary>カーソルを表示するか.</summary>
    public void SetCursor( bool isCursor )
    {
        // Both cursor sprites are switched together. Frame 1 is used while shown and frame 0 while
        // hidden.
        SpriteCursors[0].gameObject.SetActiveRecursively( isCursor );
        SpriteCursors[1].gameObject.SetActiveRecursively( isCursor );
        if( isCursor ) {
            SpriteCursors[0].SetState( 1 );
            SpriteCursors[1].SetState( 1 );
        } else {
            SpriteCursors[0].SetState( 0 );
            SpriteCursors[1].SetState( 0 );
        }
    }

    /// <summary>キラッを表示するか.</summary>
    public void SetScintillation( int level )
    {
        // The level is how many of the three sparkle objects are shown, filled from index 2
        // downward: 1 shows only [2], 2 shows [1] and [2], and 3 shows all. A value outside 0 to 3
        // matches no case and changes nothing.
        switch( level )
        {
        case 0:
            Scintillations[0].gameObject.SetActiveRecursively( false );
            Scintillations[1].gameObject.SetActiveRecursively( false );
            Scintillations[2].gameObject.SetActiveRecursively( false );
            Scintillations[0].Hide();
            Scintillations[1].Hide();
            Scintillations[2].Hide();
            break;
        case 1:
            Scintillations[0].gameObject.SetActiveRecursively( false );
            Scintillations[1].gameObject.SetActiveRecursively( false );
            Scintillations[2].gameObject.SetActiveRecursively( true  );
            Scintillations[0].Hide();
            Scintillations[1].Hide();
            Scintillations[2].Show();
            break;
        case 2:
            Scintillations[0].gameObject.SetActiveRecursively( false );
            Scintillations[1].gameObject.SetActiveRecursively( true  );
            Scintillations[2].gameObject.SetActiveRecursively( true  );
            Scintillations[0].Hide();
            Scintillations[1].Show();
            Scintillations[2].Show();
            break;
        case 3:
            Scintillations[0].gameObject.SetActiveRecursively( true  );
            Scintillations[1].gameObject.SetActiveRecursively( true  );
            Scintillations[2].gameObject.SetActiveRecursively( true  );
            Scintillations[0].Show();
            Scintillations[1].Show();
            Scintillations[2].Show();
            break;
        }
    }

    /// <summary>NEWを表示するか.</summary>
    public void SetNew( bool isNew )
    {
        // SetActiveRecursively toggles the object together with all its children.
        SpriteNew.gameObject.SetActiveRecursively( isNew );
        if( isNew ) {
            SpriteNew.SetState( 1 );
        } else {
            SpriteNew.SetState( 0 );
        }
    }

    /// <summary>トロフィーを表示するか.</summary>
    public void SetTrophy( int level )
    {
        // Trophy frames run opposite to the level: Platina 5 uses frame 0, Gold 1, Silver 2,
        // Blonze 3 and Lock 4. The sparkle level is the trophy level minus 2, floored at 0, so
        // Gold (4) gives 2. Unknown keeps frame 4 but deactivates the sprite. Any other value
        // leaves the trophy and sparkles as they were.
        switch( level )
        {
        case TrophyState.Platina:
            SpriteTrophy.gameObject.SetActiveRecursively( true );
            SpriteTrophy.SetState( 0 );
            SetScintillation( 3 );
            break;
        case TrophyState.Gold:
            SpriteTrophy.gameObject.SetActiveRecursively( true );
            SpriteTrophy.SetState( 1 );
            SetScintillation( 2 );
            break;
        case TrophyState.Silver:
            SpriteTrophy.gameObject.SetActiveRecursively( true );
            SpriteTrophy.SetState( 2 );
            SetScintillation( 1 );
            break;
        case TrophyState.Blonze:
            SpriteTrophy.gameObject.SetActiveRecursively( true );
            SpriteTrophy.SetState( 3 );
            SetScintillation( 0 );
            break;
        case TrophyState.Lock:
            SpriteTrophy.gameObject.SetActiveRecursively( true );
            SpriteTrophy.SetState( 4 );
            SetScintillation( 0 );
            break;
        case TrophyState.Unknown:
            SpriteTrophy.gameObject.SetActiveRecursively( false );
            SpriteTrophy.SetState( 4 );
            SetScintillation( 0 );
            break;
        }
    }

    /// <summary>名前表示.</summary>
    public void SetName( string name = "" )
    {
        // An empty name returns without touching the text or its visibility, so the previous name
        // stays. A null name throws on Length.
        if( name.Length <= 0 ) return;
        SetName( true, name );
    }

    /// <summary>名前表示.</summary>
    public void SetName( bool isName, string name = "" )
    {
        TextName.gameObject.SetActiveRecursively( isName );
        // The text is set through StringsManager with the Text font type, even when isName hides
        // the object.
        StringsManager.SetString(TextName, name, StringsManager.FontType.Text);
    }

    /// <summary>ベストスコア表示.</summary>
    public void SetScoreStars( bool isShow, int curtStars = 0, int starsTotal = 0 )
    {
        TextStars.gameObject.SetActiveRecursively( isShow );
        if( isShow ) {
            // D2 pads to at least two digits, so 7 of 12 shows as "07 / 12". A value of 100 or
            // more prints all its digits.
            TextStars.Text = curtStars.ToString( "D2" ) + " / " + starsTotal.ToString( "D2" );
        } else {
            TextStars.Text = string.Empty;
        }
    }
    /// <summary>ベストスコア表示.</summary>
    public void SetScoreBestCouples( bool isShow, int curtBestCouples = 0, int bestCouplesTotal = 0 )
    {
        TextBestCouples.gameObject.SetActiveRecursively( isShow );
        // Uses the same two-digit padding as the stars, for example 3 of 9 shows as "03 / 09".
        // When hidden, the text is emptied.
        if( isShow ) {
            TextBestCouples.Text
                = curtBestCouples.ToString( "D2" ) + " / "
                + bestCouplesTotal.ToString( "D2" );
        } else {
            TextBestCouples.Text = string.Empty;
        }
    }

    /// <summary>ボタンの状態.</summary>
    public void SetButton( int level )
    {
        // The frame index passed to SpriteButton always equals the ButtonState value. States 1, 4
        // and 5 reset the NEW badge, trophy, cursor and sparkles. The SetScintillation(0) after
        // SetTrophy(Unknown) repeats what SetTrophy already did.
        switch( level )
        {
        case ButtonState.Unexecuted:
            SpriteButton.SetState( 5 );
            SetNew( false );
            SetTrophy( TrophyState.Unknown );
            SetCursor( false );
            SetScintillation( 0 );
            break;
        case ButtonState.PowerLocked:
            SpriteButton.SetState( 4 );
            SetNew( false );
            SetTrophy( TrophyState.Unknown );
            SetCursor( false );
            SetScintillation( 0 );
            break;
        // Completed and Cleared change only the frame and the NEW badge, leaving any trophy,
        // cursor and sparkles already set.
        case ButtonState.Completed:
            SpriteButton.SetState( 3 );
            SetNew( false );
            break;
        // UnCleared is the only state that shows the NEW badge.
        case ButtonState.UnCleared:
            SpriteButton.SetState( 2 );
            SetNew( true );
            break;
        case ButtonState.Lock:
            SpriteButton.SetState( 1 );
            SetNew( false );
            SetTrophy( TrophyState.Unknown );
            SetCursor( false );
            SetScintillation( 0 );
            break;
        case ButtonState.Cleared:
            SpriteButton.SetState( 0 );
            SetNew( false );
            break;
        }
    }
}
