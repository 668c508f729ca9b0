<%@ WebService Language="C#" Class="PublisherMobileService" %>
