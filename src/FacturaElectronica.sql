CREATE TABLE [FEFactura] (
[EmpresaId] decimal(18) NOT NULL,
[FEFechaAlta] datetime NOT NULL,
[FECabId] decimal(15) NOT NULL,
[FEIDDocTipoCFE] smallint,
[FEIDDocSerie] nvarchar(2),
[FEIDDocNro] int,
[FEIDDocOriginalTipoCFE] smallint,
[FEIDDocOriginalSerie] nvarchar(2),
[FEIDDocOriginalNro] int,
[FEIDDocFchEmis] datetime,
[FECabEstadoFactura] nvarchar(2),
[FEXmlFirmadoSinSobre] ntext,
[FEXmlFirmadoSinSobreAdenda] ntext,
[FECabAptaResumen] smallint,
[FECabFechaResumen] datetime,
[FEFacturaEnUso] bit,
[FEFacturaIdUnico] nvarchar(40),
[FECompSolucionado] bit,
PRIMARY KEY ([EmpresaId], [FEFechaAlta], [FECabId])
);
CREATE TABLE [FEReferencia] (
[EmpresaId] decimal(18) NOT NULL,
[FEFechaAlta] datetime NOT NULL,
[FECabId] decimal(15) NOT NULL,
[REFNroLinRef] smallint NOT NULL,
[REFIndGlobal] smallint,
[REFTpoDocRef] smallint,
[REFSerie] nvarchar(2),
[REFNroCFERef] int,
[REFRazonRef] nvarchar(90),
[REFFechaCFERef] datetime,
PRIMARY KEY ([EmpresaId], [FEFechaAlta], [FECabId], [REFNroLinRef])
);
