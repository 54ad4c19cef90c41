/*
 * Static Facebook entry points for initialising, login and sharing a link; every method body shown
 * is empty, so calls do nothing.
 */
using System;
using Facebook.Unity;

public class FacebookTools
{
    public static void Initialize()
    {
    }

    private static void InitCallback()
    {
    }

    public static void Login(Action callback)
    {   
    }

    private const string Permissions = "email,publish_actions";

    public static void ShareLink(string url = "", string title = "", string message = "", string imageURL = "")
    {
    }
}
