<%@ WebService Class="SelsaRo.AIF.MOM.MOMServersManagement.MOMServersManagement, MOMSM" %>
