-- Schéma databáze BRARERIX (SQL Server): tabulky, které knihovna čte a zapisuje.

CREATE TABLE aasezsub (
    idaasezsub INT NOT NULL PRIMARY KEY,
    nazev NVARCHAR(100) NULL
);

CREATE TABLE aasezfps (
    idaasezfps INT NOT NULL PRIMARY KEY,
    idaasezsub INT NOT NULL REFERENCES aasezsub (idaasezsub),
    vs NVARCHAR(20) NULL
);

CREATE TABLE aasezktp (
    idaasezktp INT NOT NULL PRIMARY KEY,
    kodktp INT NOT NULL
);

CREATE TABLE eksezcph (
    ideksezcph INT NOT NULL PRIMARY KEY,
    zkratkacph NVARCHAR(10) NULL,
    popiscph NVARCHAR(100) NULL,
    sazbacph REAL NOT NULL,
    radekcph REAL NOT NULL,
    hodnotacph REAL NOT NULL,
    akt INT NOT NULL,
    datumvytvoreni DATETIME NULL,
    datumzmeny DATETIME NULL,
    autorvytvoreni INT NULL,
    autorzmeny INT NULL
);

-- Předpisy; klíč přiděluje kód jako MAX + 1
CREATE TABLE aapolfps (
    idaapolfps INT NOT NULL PRIMARY KEY,
    idaasezfps INT NOT NULL REFERENCES aasezfps (idaasezfps),
    vs NVARCHAR(20) NULL,
    datvzn DATETIME NOT NULL,
    datspl DATETIME NOT NULL,
    idaasezktp INT NOT NULL REFERENCES aasezktp (idaasezktp),
    ideksezcph INT NOT NULL REFERENCES eksezcph (ideksezcph),
    pj INT NOT NULL,
    mj NVARCHAR(10) NULL,
    cmj REAL NOT NULL,
    jednotkajesdph NVARCHAR(1) NULL,
    c REAL NOT NULL,
    cbdph REAL NOT NULL,
    cdph REAL NOT NULL,
    dph REAL NOT NULL,
    sazbaCPH REAL NOT NULL,
    hodnotaCPH REAL NOT NULL,
    akt INT NOT NULL
);

-- Odečty vodoměrů
CREATE TABLE aapolvod (
    idaapolvod INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    idaapolfps INT NULL,
    idaasezfps INT NOT NULL REFERENCES aasezfps (idaasezfps),
    datumOdectu DATETIME NULL,
    stav1 FLOAT NULL,
    stav2 FLOAT NULL,
    akt INT NOT NULL,
    spotreba FLOAT NULL,
    ideksezcph INT NOT NULL REFERENCES eksezcph (ideksezcph),
    celkem FLOAT NULL,
    celkemBezDPH FLOAT NULL,
    celkemDPH FLOAT NULL,
    sazba FLOAT NULL,
    vodne FLOAT NULL,
    vodneDPH FLOAT NULL,
    vodneBezDPH FLOAT NULL,
    sazbaStocne FLOAT NULL,
    stocne FLOAT NULL,
    stocneBezDPH FLOAT NULL,
    stocneDPH FLOAT NULL,
    pronajem FLOAT NULL,
    pronajemBezDPH FLOAT NULL,
    pronajemDPH FLOAT NULL,
    idaapolfps_stocne INT NULL,
    idaapolfps_pronajem INT NULL,
    datvzn DATETIME NULL,
    datspl DATETIME NULL,
    vodomer NVARCHAR(50) NULL,
    obdobi NVARCHAR(50) NULL,
    guid_aapolvod UNIQUEIDENTIFIER NOT NULL
);
