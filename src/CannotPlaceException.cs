using System;

/// <summary>
/// Thrown when a spawnable finds no room to be placed; spawners catch it and remove the element.
/// </summary>
public class CannotPlaceException : Exception {
    public CannotPlaceException(string message) : base(message) {
    }
}
