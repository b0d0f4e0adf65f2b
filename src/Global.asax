<%@ Application Inherits="CodeDuel.Global" %>
