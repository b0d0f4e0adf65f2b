<%@ WebService Language="c#" Class="CodeDuel.Player" %>
