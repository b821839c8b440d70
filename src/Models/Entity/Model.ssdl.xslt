<?xml version="1.0"?>
<!-- Builds the store schema (Model.ssdl) from the conceptual one: a table per entity, a procedure per function import. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:c="http://schemas.microsoft.com/ado/2009/11/edm" xmlns="http://schemas.microsoft.com/ado/2009/11/edm/ssdl" exclude-result-prefixes="c">
<xsl:template match="/c:Schema">
<Schema Namespace="M.Store" Provider="MySqlConnector" ProviderManifestToken="MariaDB">
<EntityContainer Name="S"><xsl:for-each select="c:EntityType"><EntitySet Name="{@Name}" EntityType="M.Store.{@Name}"/></xsl:for-each></EntityContainer>
<xsl:for-each select="c:EntityType"><EntityType Name="{@Name}"><Key><PropertyRef Name="id"/></Key>
<xsl:for-each select="c:Property"><Property Name="{@Name}" Type="{substring-before(substring-after('Int32:int Byte:tinyint String:varchar Boolean:bool DateTime:datetime Decimal:decimal ', concat(@Type, ':')), ' ')}">
<xsl:if test="@Nullable"><xsl:attribute name="Nullable">false</xsl:attribute><xsl:attribute name="StoreGeneratedPattern">Identity</xsl:attribute></xsl:if></Property></xsl:for-each>
</EntityType></xsl:for-each>
<xsl:for-each select="c:EntityContainer/c:FunctionImport"><Function Name="{@Name}" IsComposable="false"/></xsl:for-each>
</Schema>
</xsl:template>
</xsl:stylesheet>
