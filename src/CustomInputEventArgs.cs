/*
 * Event data that carries a single CustomInput to event handlers.
 */
using System;

// Events

public class CustomInputEventArgs : EventArgs
{
    public CustomInputEventArgs(CustomInput input)
    {
        Input = input;
    }

    public CustomInput Input { get; private set; }
}
