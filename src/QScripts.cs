/*
 * Expands text that holds {@...} codes. A string starting with {@Tutorial becomes a new tutorial
 * object whose type is named in the text. Any other string has its publisher codes replaced with
 * fixed values, and Invoke returns the result cast to T.
 */
using System;
using System.Linq;
using UnityEngine;

class QScripts
{
    public static bool HasQS( string t_lp_Text )
    {
        return t_lp_Text.Contains( "{@" );
    }

    public static T Invoke<T>( string t_lp_Text )
    {
        if( string.IsNullOrEmpty( t_lp_Text ) )
            return default( T );

        if( t_lp_Text.StartsWith( "{@Tutorial" ) )
        {
            string l_NameTutorial = string.Empty;
            // Drops the leading {@ and the final character. For {@Tutorial_X hand={0;0;URIGHT}}
            // this leaves Tutorial_X hand={0;0;URIGHT}, whose name is the text before the first
            // space.
            string l_TempQueryScript = t_lp_Text.Substring( 2, t_lp_Text.Length - 3 ); // {@Tutorial Default_Tutorial hand={0;0;URIGHT} message=It's cool! position={700;0;URIGHT}} 
            int spaceIndex = l_TempQueryScript.IndexOf( ' ' );

            if( spaceIndex != -1 )
            {
                l_NameTutorial = l_TempQueryScript.Substring( 0, spaceIndex );
            }
            else
            {
                l_NameTutorial = l_TempQueryScript;
            }

            // The lowercased remainder splits on '=' into [" hand", "{0;0;uright}"]. With no
            // settings it gives one empty entry, so the hand check fails and index 1 is never
            // read.
            var l_Settings = l_TempQueryScript.ToLower( ).Substring( l_NameTutorial.Length ).Split( '=' );

            if( l_NameTutorial.StartsWith( "Tutorial_Default_Tool" ) )
            {
                l_NameTutorial = l_NameTutorial.Split( ';' )[ 0 ]; // Название обучения есть в виде Tutorial_Default_Tool;1 Tutorial_Default_Tool;2
            }

            // A plain name is searched only in the calling assembly and the core library, and it
            // must include any namespace.
            Type l_Type = Type.GetType( l_NameTutorial );

            if( l_Type == null )
            {
                Debug.LogError( "QScripts : Not found type : " + l_NameTutorial );
                return default( T );
            }

            TutorialBase l_Instance = ( TutorialBase )Activator.CreateInstance( l_Type );

            if( l_NameTutorial.StartsWith( "Tutorial_Default_Tool" ) )
            {
                Tutorial_Default_Tool l_ToolInstance = ( Tutorial_Default_Tool )( object )l_Instance;
                l_ToolInstance.toolNumber = int.Parse( l_TempQueryScript.Split( ' ' )[ 0 ].Split( ';' )[ 1 ] );
            }

            //l_Settings[ 0 ], здесь находится название сверяемого значения обучения(например : hand)
            //l_Settings[ 1 ], здесь находится сам сеттинг(например : {0;0;URIGHT} message=It's cool! position={700;0;URIGHT}})
            if( l_Settings[ 0 ].Trim( ) == "hand" )
            {
                // {0;0;uright} splits into ["", "0", "0", "uright", ""], so indexes 1 and 2 give
                // the position and index 3 the direction, parsed ignoring case.
                var tt = l_Settings[ 1 ].Split( new char[] { '{', ';', '}' } );
                l_Instance.HandSetting = new HandSetting( )
                {
                    StartPosition = new Vector2( int.Parse( tt[ 1 ] ), int.Parse( tt[ 2 ] ) ),
                    Direction = ( TutorialsManager.Direction )Enum.Parse( typeof( TutorialsManager.Direction ), tt[ 3 ], true )
                };
            }

            return ( T )( object )l_Instance;
        }
        else
        {
            // T must be string here for the cast to succeed.
            return ( T )( object )t_lp_Text.Replace( "{@PublisherSetting.AppName}", "Nelly's Puzzle Jam" )
                .Replace( "{@PublisherSetting.HeroName}", "Nelly" )
                .Replace( "{@PublisherSetting.SupportMailAdress}", "support@publisher.example" )

                .Replace( "{@PublisherSetting.BonusGold}", PublisherSetting.BonusGold.ToString( ) )
                .Replace( "{@PublisherSetting.ShareGold}", PublisherSetting.ShareGold.ToString( ) )
                .Replace( "{@PublisherSetting.AdsGold}", PublisherSetting.AdsGold.ToString( ) );
        }
    }
}
