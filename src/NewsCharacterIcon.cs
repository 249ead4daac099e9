/*
 * Plain character icon for news rows, using the base image rebuilding without click handling.
 */
using UnityEngine;

public class NewsCharacterIcon : CharacterButton<CharacterInfo>
{
}
