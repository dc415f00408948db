/*
 * Holds one public Save method whose body is empty, so calling it has no effect.
 */
using UnityEngine;

public class PartyLS : MonoBehaviour
{
   public void Save()
   {
   }
}
