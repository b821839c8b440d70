<?xml version="1.0"?>
<!-- Builds the mapping (Model.msl) from the conceptual schema: each property to the column of its name. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:c="http://schemas.microsoft.com/ado/2009/11/edm" xmlns="http://schemas.microsoft.com/ado/2009/11/mapping/cs" exclude-result-prefixes="c">
<xsl:template match="/c:Schema">
<Mapping Space="C-S"><EntityContainerMapping StorageEntityContainer="S" CdmEntityContainer="{c:EntityContainer/@Name}">
<xsl:for-each select="c:EntityType"><EntitySetMapping Name="{@Name}"><EntityTypeMapping TypeName="M.{@Name}"><MappingFragment StoreEntitySet="{@Name}">
<xsl:for-each select="c:Property"><ScalarProperty Name="{@Name}" ColumnName="{@Name}"/></xsl:for-each>
</MappingFragment></EntityTypeMapping></EntitySetMapping></xsl:for-each>
<xsl:for-each select="c:EntityContainer/c:FunctionImport"><FunctionImportMapping FunctionImportName="{@Name}" FunctionName="M.Store.{@Name}"/></xsl:for-each>
</EntityContainerMapping></Mapping>
</xsl:template>
</xsl:stylesheet>
