/*
 * Sets how one level entry looks: name text, NEW badge, best mark, cursor and button frame. Unlike
 * AreaButton, SetButton here changes only the button frame, and each other part is set by its own
 * call. Each toggle activates or deactivates the object and picks frame 1 when shown and frame 0
 * when hidden.
 */
using UnityEngine;

/// <summary>Level Button.</summary>
public class LevelButton : MonoBehaviour
{
    /// <summary>SetButton values (= sprite states); 0 to 2 as on the area button.</summary>
    public static class ButtonState { public const int Cleared = 0, Lock = 1, UnCleared = 2, S = 3, SS = 4, SSS = 5, PowerLocked = 6, UnExecuted = 7; }

    /// <summary>Button.</summary>
    public UIButton Button;
    /// <summary>名前の文字列.</summary>
    public SpriteText TextName;
    /// <summary>NEWスプライト.</summary>
    public PackedSprite SpriteNew;
    /// <summary>マークスプライト.</summary>
    public PackedSprite SpriteMark;
    /// <summary>ボタンスプライト.</summary>
    public PackedSprite SpriteButton;

    /// <summary>カーソルスプライト.</summary>
    public PackedSprite SpriteCursor;

    /// <summary>名前表示.</summary>
    public void SetName( string name = "" )
    {
        // An empty name returns without changing the text or its visibility. A null name throws on
        // Length.
        if( name.Length <= 0 ) return;
        SetName( true, name );
    }

    /// <summary>名前表示.</summary>
    public void SetName( bool isName, string name = "" )
    {
        TextName.gameObject.SetActiveRecursively( isName );
        // The text is assigned directly, not through StringsManager as AreaButton does.
        TextName.Text = name;
    }

    /// <summary>NEW表示.</summary>
    public void SetNew( bool isNew )
    {
        SpriteNew.gameObject.SetActiveRecursively( isNew );
        if( isNew ) {
            SpriteNew.SetState( 1 );
        } else {
            SpriteNew.SetState( 0 );
        }
    }

    /// <summary>カーソルを表示するか.</summary>
    public void SetCursor( bool isCursor )
    {
        SpriteCursor.gameObject.SetActiveRecursively( isCursor );
        if( isCursor ) {
            SpriteCursor.SetState( 1 );
        } else {
            SpriteCursor.SetState( 0 );
        }
    }

    /// <summary>ベストマーク表示.</summary>
    public void SetBestMark( bool isBestMark )
    {
        SpriteMark.gameObject.SetActiveRecursively( isBestMark );
        if( isBestMark ) {
            SpriteMark.SetState( 1 );
        } else {
            SpriteMark.SetState( 0 );
        }
    }

    /// <summary>ボタンの状態.</summary>
    public void SetButton( int level )
    {
        // The frame index always equals the ButtonState value, from 0 to 7. Any other value leaves
        // the frame unchanged.
        switch( level )
        {
        case ButtonState.UnExecuted:
            SpriteButton.SetState( 7 );
            break;
        case ButtonState.PowerLocked:
            SpriteButton.SetState( 6 );
            break;
        case ButtonState.SSS:
            SpriteButton.SetState( 5 );
            break;
        case ButtonState.SS:
            SpriteButton.SetState( 4 );
            break;
        case ButtonState.S:
            SpriteButton.SetState( 3 );
            break;
        case ButtonState.UnCleared:
            SpriteButton.SetState( 2 );
            break;
        case ButtonState.Lock:
            SpriteButton.SetState( 1 );
            break;
        case ButtonState.Cleared:
            SpriteButton.SetState( 0 );
            break;
        }
    }
}
