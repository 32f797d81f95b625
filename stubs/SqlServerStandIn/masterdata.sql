-- Kmenová data hostitelské databáze pro stand-in SQL Serveru: plátci s VS, kódy KTP 13 a 99,
-- řádek CPH 23 (výchozí hodnoty stránky importu).
INSERT INTO aasezsub (idaasezsub, nazev) VALUES (1, 'Jan Novák'), (2, 'Marie Dvořáková'), (3, 'Obec Horní Lhota');
INSERT INTO aasezfps (idaasezfps, idaasezsub, vs) VALUES (1, 1, '1001'), (2, 2, '1002'), (3, 3, '1003');
INSERT INTO aasezktp (idaasezktp, kodktp) VALUES (1, 13), (2, 99);
INSERT INTO eksezcph (ideksezcph, zkratkacph, popiscph, sazbacph, radekcph, hodnotacph, akt)
VALUES (23, 'S12', 'Snížená sazba DPH 12 %', 1.12, 23, 12, 10);
