using System;

/// <summary>
/// Marks a method that is reached by name through SendMessage.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CalledBySendMessage : Attribute
{
}
