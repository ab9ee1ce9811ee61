/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;
using System.Net.Mail;

public class GeneralShareIosBridge
{

}
