using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Execution;
using System;
using System.Data;
using System.Linq;
using BRARERIX.Data.Models;

namespace BRARERIX.Data.Repositories
{
    public class PrescriptionRepository : BaseRepository<PrescriptionDto>
    {
        public PrescriptionRepository(QueryFactory queryFactory, IDbConnection dbConnection, SqlServerCompiler compiler,
            ILogger<PrescriptionRepository> logger) :
            base(queryFactory, dbConnection, compiler, logger, "aapolfps", false)
        {
        }

        /// <summary>
        /// Ziska identifikator do tabulky asezfps podle variabilniho cisla. Meli by byt unikatni. (nemusi)
        /// </summary>
        /// <param name="vs">Variabilni cislo aasez, definuje prideleni vyrazene castky 
        /// </param>
        /// <returns></returns>
        public int? GetPayerByVS(string vs)
        {
            // "SELECT idaasezfps FROM aasezfps WHERE vs = @vs"

            var query = _queryFactory.Query("aasezfps")
                .Where("vs", vs)
                .Select("idaasezfps");

            var idaasezfps = _queryFactory.Get<int?>(query).FirstOrDefault();

            return idaasezfps;
        }
        public int GetKtpIdByKtpCode(int ktpCode)
        {
            // "SELECT idaasezktp FROM aasezktp WHERE kodktp = @ktpCode

            var query = _queryFactory.Query("aasezktp").Where("kodktp", ktpCode).Select("idaasezktp");
            var idaasezktp = _queryFactory.Get<int?>(query).FirstOrDefault();
            
            if (!idaasezktp.HasValue)
            {
                // Pokud kód neexistuje, hodíme výjimku.
                throw new Exception($"Kód KTP {ktpCode} neexistuje v DB");
            }

            return idaasezktp.Value;
        }
        public eksezcph GetCPHById(int id)
        {
            var query = _queryFactory.Query("eksezcph").Where("ideksezcph", id).Select("*");
            var cph = _queryFactory.Get<eksezcph>(query).FirstOrDefault();

            return cph;
        }
    }
}
