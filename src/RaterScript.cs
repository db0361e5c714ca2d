/*
 * Declares a MonoBehaviour component with no members of its own.
 */
using MIVEFEN.Rater.Implementation;
using MIVEFEN.Rater.Model;
using UnityEngine;
using UnityEngine.UI;

public class RaterScript : MonoBehaviour
{

}
