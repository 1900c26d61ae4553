<%@ WebHandler Language="C#" Class="EPiServer.Research.Plugins.NHunspell.rpc" %>
