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
    public static bool HasQS( string text )
    {
        return text.Contains( "{@" );
    }

    public static T Invoke<T>( string text )
    {
        if( string.IsNullOrEmpty( text ) )
            return default( T );

        if( text.StartsWith( "{@Tutorial" ) )
        {
            string tutorialName = string.Empty;
            // Drops the leading {@ and the final character. For {@Tutorial_X hand={0;0;URIGHT}}
            // this leaves Tutorial_X hand={0;0;URIGHT}, whose name is the text before the first
            // space.
            string query = text.Substring( 2, text.Length - 3 ); // {@Tutorial Default_Tutorial hand={0;0;URIGHT} message=It's cool! position={700;0;URIGHT}} 
            int spaceIndex = query.IndexOf( ' ' );

            if( spaceIndex != -1 )
            {
                tutorialName = query.Substring( 0, spaceIndex );
            }
            else
            {
                tutorialName = query;
            }

            // The lowercased remainder splits on '=' into [" hand", "{0;0;uright}"]. With no
            // settings it gives one empty entry, so the hand check fails and index 1 is never
            // read.
            var settings = query.ToLower( ).Substring( tutorialName.Length ).Split( '=' );

            if( tutorialName.StartsWith( "Tutorial_Default_Tool" ) )
            {
                tutorialName = tutorialName.Split( ';' )[ 0 ]; // Название обучения есть в виде Tutorial_Default_Tool;1 Tutorial_Default_Tool;2
            }

            // A plain name is searched only in the calling assembly and the core library, and it
            // must include any namespace.
            Type type = Type.GetType( tutorialName );

            if( type == null )
            {
                Debug.LogError( "QScripts : Not found type : " + tutorialName );
                return default( T );
            }

            TutorialBase instance = ( TutorialBase )Activator.CreateInstance( type );

            if( tutorialName.StartsWith( "Tutorial_Default_Tool" ) )
            {
                Tutorial_Default_Tool toolInstance = ( Tutorial_Default_Tool )instance;
                toolInstance.toolNumber = int.Parse( query.Split( ' ' )[ 0 ].Split( ';' )[ 1 ] );
            }

            //settings[ 0 ], здесь находится название сверяемого значения обучения(например : hand)
            //settings[ 1 ], здесь находится сам сеттинг(например : {0;0;URIGHT} message=It's cool! position={700;0;URIGHT}})
            if( settings[ 0 ].Trim( ) == "hand" )
            {
                // {0;0;uright} splits into ["", "0", "0", "uright", ""], so indexes 1 and 2 give
                // the position and index 3 the direction, parsed ignoring case.
                var handValues = settings[ 1 ].Split( new char[] { '{', ';', '}' } );
                instance.HandSetting = new HandSetting( )
                {
                    StartPosition = new Vector2( int.Parse( handValues[ 1 ] ), int.Parse( handValues[ 2 ] ) ),
                    Direction = ( TutorialsManager.Direction )Enum.Parse( typeof( TutorialsManager.Direction ), handValues[ 3 ], true )
                };
            }

            return ( T )( object )instance;
        }
        else
        {
            // T must be string here for the cast to succeed.
            return ( T )( object )text.Replace( "{@PublisherSetting.AppName}", "Nelly's Puzzle Jam" )
                .Replace( "{@PublisherSetting.HeroName}", "Nelly" )
                .Replace( "{@PublisherSetting.SupportMailAdress}", "support@publisher.example" )

                .Replace( "{@PublisherSetting.BonusGold}", PublisherSetting.BonusGold.ToString( ) )
                .Replace( "{@PublisherSetting.ShareGold}", PublisherSetting.ShareGold.ToString( ) )
                .Replace( "{@PublisherSetting.AdsGold}", PublisherSetting.AdsGold.ToString( ) );
        }
    }
}
